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

		public string id { get; set; }
		public double percentCompleted { get; set; }

		/// <summary>
		/// Here completed follows percentCompleted reaching 100, whereas Unity's class keeps
		/// completed as a separate flag.
		/// </summary>
		public bool completed
		{
			get { return percentCompleted >= 100.0; }
		}

		public DateTime lastReportedDate { get; set; }
	}
}
