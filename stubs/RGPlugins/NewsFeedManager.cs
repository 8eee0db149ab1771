// Stand-in for the maker's news feed plug-in (RGPlugins.NewsFeedPlugin): the feed of other games with
// banner and preview images, read from NewsFeed/feed.json in the output folder (or FeedPath).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace RGPlugins.NewsFeedPlugin
{
    public class NewsFeed
    {
        // The JSON the maker's feed gives for the entry's action (one game's banner settings).
        public string callOfAction;

        readonly string bannerImagePath;

        readonly string previewImagePath;

        Texture2D bannerImage;

        Texture2D previewImage;

        public NewsFeed(string callOfAction, string bannerImagePath, string previewImagePath)
        {
            this.callOfAction = callOfAction;
            this.bannerImagePath = bannerImagePath;
            this.previewImagePath = previewImagePath;
        }

        public bool IsBannerImageDownloaded()
        {
            return File.Exists(bannerImagePath);
        }

        public bool IsPreviewImageDownloaded()
        {
            return File.Exists(previewImagePath);
        }

        public Texture2D GetBannerImage()
        {
            return bannerImage ?? (bannerImage = Load(bannerImagePath));
        }

        public Texture2D GetPreviewImage()
        {
            return previewImage ?? (previewImage = Load(previewImagePath));
        }

        static Texture2D Load(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(File.ReadAllBytes(path));
            texture.name = Path.GetFileNameWithoutExtension(path);
            return texture;
        }
    }

    public static class NewsFeedManager
    {
        // The feed file; image names in it are relative to its folder.
        public static string FeedPath = Path.Combine(AppContext.BaseDirectory, "NewsFeed", "feed.json");

        // Reads the feed and calls back at once with its entries (none when the file is missing).
        public static void GetUpdatedNewsFeedList(Action<List<NewsFeed>> callback)
        {
            List<NewsFeed> list = new List<NewsFeed>();
            if (File.Exists(FeedPath))
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(FeedPath));
                JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip };
                using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(FeedPath), options))
                {
                    foreach (JsonElement entry in document.RootElement.GetProperty("feeds").EnumerateArray())
                    {
                        list.Add(new NewsFeed(
                            entry.GetProperty("callOfAction").GetRawText(),
                            Path.Combine(folder, entry.GetProperty("bannerImage").GetString()),
                            Path.Combine(folder, entry.GetProperty("previewImage").GetString())));
                    }
                }
            }
            RGPluginsLogs.Log("NewsFeedManager: " + list.Count + " feeds from " + FeedPath);
            callback(list);
        }
    }
}
