/*
 * Defines the signature for reporting progress on an item by id, with success passed back to the
 * callback as a bool.
 */
namespace GooglePlayGames
{
    using System;

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
