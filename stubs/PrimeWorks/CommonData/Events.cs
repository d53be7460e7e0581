// Stand-in for the PrimeWorks host's data classes (PrimeWorks.CommonData): the events a plug-in hands
// the host to store for a site (EventData of EventEntry: system and threshold events), and the gaps
// in a site's logged data the host asks a plug-in to fill (Gaps, GapsEventArgs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace PrimeWorks.CommonData
{
	/// <summary>
	/// A site's events, stored by the host (DataBase.SaveEventData).
	/// </summary>
	public class EventData
	{
		private ArrayList m_arEntries;
		private string m_strSiteName = "";

		/// <param name="a_arEntries">EventEntry items (null items are skipped when stored).</param>
		public EventData(ArrayList a_arEntries)
		{
			m_arEntries = a_arEntries == null ? new ArrayList() : a_arEntries;
		}

		/// <summary>The EventEntry items.</summary>
		public ArrayList Entries { get { return m_arEntries; } }

		/// <summary>The site the events belong to.</summary>
		public string SiteName
		{
			get { return m_strSiteName; }
			set { m_strSiteName = value; }
		}
	}

	/// <summary>
	/// One event: when it happened and what it is.
	/// </summary>
	public abstract class EventEntry
	{
		private DateTime m_dtmTime;

		protected EventEntry(DateTime a_dtmTime)
		{
			m_dtmTime = a_dtmTime;
		}

		/// <summary>The event as the events file writes it after the time (comma separated).</summary>
		public abstract string Text { get; }

		public override string ToString()
		{
			return m_dtmTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "," + Text;
		}
	}

	public enum SystemEventState
	{
		BatteryOk,
		TimeSyncError,
		DataCollectionError,
		SensorPluggedIn,
		SensorLidClosed,
		SensorDamageClear
	}

	/// <summary>
	/// A change in the logger's own state.
	/// </summary>
	public class SystemEventEntry : EventEntry
	{
		private SystemEventState m_enState;
		private int m_intValue;

		public SystemEventEntry(DateTime a_dtmTime, SystemEventState a_enState, int a_intValue) : base(a_dtmTime)
		{
			m_enState = a_enState;
			m_intValue = a_intValue;
		}

		/// <summary>"System,&lt;state&gt;,&lt;value&gt;"</summary>
		public override string Text
		{
			get { return string.Format(CultureInfo.InvariantCulture, "System,{0},{1}", m_enState, m_intValue); }
		}
	}

	public enum ThresholdEventState
	{
		High,
		Low,
		CheckForLeak
	}

	/// <summary>
	/// A channel's value passing a limit.
	/// </summary>
	public class ThresholdEventEntry : EventEntry
	{
		private ThresholdEventState m_enState;
		private string m_strChannel;
		private double m_dblValue;
		private double m_dblLimit;
		private bool m_blnActive;

		/// <param name="a_strChannel">The channel ID, e.g. "Channel_A".</param>
		/// <param name="a_blnActive">True when the alarm is raised, false when it clears.</param>
		public ThresholdEventEntry(DateTime a_dtmTime, ThresholdEventState a_enState, string a_strChannel, double a_dblValue,
			double a_dblLimit, bool a_blnActive) : base(a_dtmTime)
		{
			m_enState = a_enState;
			m_strChannel = a_strChannel;
			m_dblValue = a_dblValue;
			m_dblLimit = a_dblLimit;
			m_blnActive = a_blnActive;
		}

		/// <summary>"Threshold,&lt;state&gt;,&lt;channel&gt;,&lt;value&gt;,&lt;limit&gt;,&lt;active&gt;"</summary>
		public override string Text
		{
			get
			{
				return string.Format(CultureInfo.InvariantCulture, "Threshold,{0},{1},{2},{3},{4}", m_enState, m_strChannel,
					m_dblValue, m_dblLimit, m_blnActive);
			}
		}
	}

	/// <summary>
	/// The days missing from one channel's logged data.
	/// </summary>
	public class Gaps
	{
		private string m_strChannel;
		private List<DateTime> m_arGapDates;

		public Gaps(string a_strChannel, List<DateTime> a_arGapDates)
		{
			m_strChannel = a_strChannel;
			m_arGapDates = a_arGapDates == null ? new List<DateTime>() : a_arGapDates;
		}

		/// <summary>The channel ID, e.g. "Channel_A".</summary>
		public string Channel { get { return m_strChannel; } }

		public List<DateTime> GapDates { get { return m_arGapDates; } }
	}

	/// <summary>
	/// The host's request to fill a site's gaps ("fillgaps"); the plug-in writes the results back.
	/// </summary>
	public class GapsEventArgs : EventArgs
	{
		public PWObject sitePWObject;
		public List<Gaps> gapList;
		/// <summary>Set by the plug-in: true when every request was sent.</summary>
		public bool allMessagesSent;
		/// <summary>Set by the plug-in: the number of requests sent.</summary>
		public int messagesSent;

		public GapsEventArgs(PWObject a_objSite, List<Gaps> a_arGaps)
		{
			sitePWObject = a_objSite;
			gapList = a_arGaps;
		}
	}
}
