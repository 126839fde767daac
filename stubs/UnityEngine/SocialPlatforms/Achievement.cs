// Stand-in for the Unity engine (UnityEngine.SocialPlatforms.Impl): Achievement, progress on one achievement.
using System;

namespace UnityEngine.SocialPlatforms.Impl
{
	public class Achievement : IAchievement
	{
		public Achievement()
		{
			id = string.Empty;
			percentCompleted = 0.0;
			lastReportedDate = DateTime.MinValue;
		}

		public Achievement(string id, double percentCompleted, DateTime lastReportedDate)
		{
			this.id = id;
			this.percentCompleted = percentCompleted;
			this.lastReportedDate = lastReportedDate;
		}

		/// <summary>Reports this object's percentCompleted to the active platform.</summary>
		public void ReportProgress(Action<bool> callback)
		{
			Social.ReportProgress(id, percentCompleted, callback);
		}

		public string id { get; set; }
		public double percentCompleted { get; set; }

		public bool completed
		{
			get { return percentCompleted >= 100.0; }
		}

		public bool hidden
		{
			get { return false; }
		}

		public DateTime lastReportedDate { get; set; }
	}
}
