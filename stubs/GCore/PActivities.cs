// Replacement written for this project: activities and the root's scheduler that steps them in time.
using System;
using System.Collections.Generic;

namespace GCore.Activities
{
	public enum ActivityMode
	{
		SourceToDestination,
		DestinationToSource,
		SourceToDestinationToSource
	}

	/// <summary>Something that runs for a duration, stepped every step interval (milliseconds).</summary>
	public abstract class PActivity
	{
		long m_Duration;
		long m_StepInterval;
		long m_StartTime;
		long m_NextStepTime;
		bool m_Stepping;

		protected PActivity(long duration, long stepInterval)
		{
			m_Duration = duration;
			m_StepInterval = stepInterval;
		}

		public long Duration { get { return m_Duration; } set { m_Duration = value; } }
		public long StepInterval { get { return m_StepInterval; } set { m_StepInterval = value; } }
		public long StartTime { get { return m_StartTime; } set { m_StartTime = value; m_NextStepTime = value; } }
		public long StopTime { get { return m_StartTime + TotalDuration; } }
		protected virtual long TotalDuration { get { return m_Duration; } }
		/// <summary>Animations make the scheduler repaint after each step.</summary>
		public virtual bool IsAnimation { get { return false; } }

		protected virtual void OnActivityStarted() { }
		protected virtual void OnActivityStep(long elapsedTime) { }
		protected virtual void OnActivityFinished() { }

		/// <summary>Steps the activity if its next step is due; false once it has finished.</summary>
		internal bool ProcessStep(long currentTime)
		{
			if (currentTime < m_StartTime) return true;
			if (!m_Stepping)
			{
				m_Stepping = true;
				OnActivityStarted();
			}
			if (currentTime >= StopTime)
			{
				m_Stepping = false;
				OnActivityFinished();
				return false;
			}
			if (currentTime >= m_NextStepTime)
			{
				OnActivityStep(currentTime - m_StartTime);
				m_NextStepTime = currentTime + Math.Max(m_StepInterval, 1);
			}
			return true;
		}
	}

	/// <summary>
	/// Maps the time into 0..1 for each loop, following the mode, and hands it to SetRelativeTargetValue;
	/// at the end it sets the mode's final value.
	/// </summary>
	public abstract class PInterpolatingActivity : PActivity
	{
		int m_LoopCount;
		ActivityMode m_Mode;

		protected PInterpolatingActivity(long duration, long stepInterval, int loopCount, ActivityMode mode)
			: base(duration, stepInterval)
		{
			m_LoopCount = loopCount;
			m_Mode = mode;
		}

		protected override long TotalDuration { get { return Duration * Math.Max(m_LoopCount, 1); } }

		public abstract void SetRelativeTargetValue(float zeroToOne);

		protected override void OnActivityStarted()
		{
			SetRelativeTargetValue(Value(0f));
		}
		protected override void OnActivityStep(long elapsedTime)
		{
			float t = Duration <= 0 ? 1f : (float)(elapsedTime % Duration) / Duration;
			SetRelativeTargetValue(Value(t));
		}
		protected override void OnActivityFinished()
		{
			SetRelativeTargetValue(Value(1f));
		}

		float Value(float t)
		{
			t = Math.Max(0f, Math.Min(1f, t));
			switch (m_Mode)
			{
				case ActivityMode.DestinationToSource: return 1f - t;
				case ActivityMode.SourceToDestinationToSource: return t < 0.5f ? 2f * t : 2f - 2f * t;
				default: return t;
			}
		}
	}

	/// <summary>Steps the root's activities from a WinForms timer, or when ProcessActivities is called.</summary>
	public class PActivityScheduler
	{
		readonly PRoot m_Root;
		readonly List<PActivity> m_Activities = new List<PActivity>();
		System.Windows.Forms.Timer m_Timer;

		internal PActivityScheduler(PRoot root)
		{
			m_Root = root;
		}

		public static long CurrentTime { get { return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond; } }
		public IList<PActivity> ActivitiesReference { get { return m_Activities.AsReadOnly(); } }

		/// <summary>Starts the activity now and keeps the timer running while activities are left.</summary>
		public void AddActivity(PActivity activity)
		{
			if (m_Activities.Contains(activity)) return;
			activity.StartTime = CurrentTime;
			m_Activities.Add(activity);
			if (m_Timer == null)
			{
				m_Timer = new System.Windows.Forms.Timer();
				m_Timer.Tick += delegate { ProcessActivities(CurrentTime); };
			}
			m_Timer.Interval = (int)Math.Max(1, Math.Min(activity.StepInterval, int.MaxValue));
			m_Timer.Start();
		}

		public void RemoveActivity(PActivity activity)
		{
			m_Activities.Remove(activity);
			if (m_Activities.Count == 0 && m_Timer != null) m_Timer.Stop();
		}

		public void ProcessActivities(long currentTime)
		{
			bool animated = false;
			foreach (PActivity a in m_Activities.ToArray())
			{
				animated |= a.IsAnimation;
				if (!a.ProcessStep(currentTime)) RemoveActivity(a);
			}
			if (animated) m_Root.InvalidatePaint();
		}
	}
}
