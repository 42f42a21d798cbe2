/*
 * Signature for reporting numeric progress on an item, identified by its string id, with a bool
 * callback that receives the outcome.
 */
using System;

namespace GooglePlayGames {
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
