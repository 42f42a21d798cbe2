// Stand-in for UnityEngine.Social, the achievements service: ReportProgress records the progress
// reported per achievement id and answers success.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Social
	{
		// The last progress reported for each achievement id.
		public static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Progress[achievementID] = progress;
			callback?.Invoke(true);
		}
	}
}
