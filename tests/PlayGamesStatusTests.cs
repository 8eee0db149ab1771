/*
 * Checks that StatusIsSuccess counts status 1 as success and both 0 and -1 as failure.
 */
using GooglePlayGames.BasicApi;
using Xunit;

public class PlayGamesStatusTests
{
    [Fact]
    public void OnlyPositiveStatusesAreSuccess()
    {
        Assert.True(CommonTypesUtil.StatusIsSuccess((ResponseStatus)1));
        Assert.False(CommonTypesUtil.StatusIsSuccess((ResponseStatus)0));
        Assert.False(CommonTypesUtil.StatusIsSuccess((ResponseStatus)(-1)));
    }
}
