using UnityEngine;

/// <summary>
/// Splash: the objects kept across scenes (game controller, server addresses, web services,
/// socket) and the splash screen.
/// </summary>
public static class SplashScene
{
    public static void Build()
    {
        GameObject game = SceneBuilder.Go("GameControler");
        game.AddComponent<GameControler>().With(g =>
        {
            g.HindiFont = new Font("HindiFont");
            g.EnglishFont = new Font("EnglishFont");
        });
        game.AddComponent<WebServicesConstants>();
        game.AddComponent<WebServices>();
        game.AddComponent<WebSocketController>();
        Splash splash = SceneBuilder.Add<Splash>("Splash", null);
        splash.loading = SceneBuilder.Go("Loading", splash.transform);
        splash.secondSprite = Host.BlankSprite("splash");
    }
}
