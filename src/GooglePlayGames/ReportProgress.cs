/*
 * Delegate taking an id, a progress value and a bool callback.
 */
using System;

namespace GooglePlayGames
{
  internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
