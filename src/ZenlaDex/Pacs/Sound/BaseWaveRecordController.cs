/*
 * Adds recording state to the wave controller base. Subclasses implement Record, Stop and
 * VerifyRecordability and set the protected fields that CurrentPosition and Duration read.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using log4net;

namespace ZenlaDex.Pacs.Sound
{
	public abstract class BaseWaveRecordController: BaseWaveController
	{
		protected double currentPosition;
		protected int bytesPerSecond;
		protected int totalSampleCount = 0;

		protected Guid	captureDeviceGuid = Guid.Empty;

		protected bool	allowOverwrites = true;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="filename"></param>
		public BaseWaveRecordController(string filename) : base(filename)
		{
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="dataStream">Stream</param>
		public BaseWaveRecordController(Stream dataStream) : base(dataStream)
		{
		}
		
		public Guid CaptureDeviceGuid
		{
			set {captureDeviceGuid = value;}
			get {return captureDeviceGuid;}
		}

		public abstract bool Record ();
		public abstract void Stop ();

		public override double CurrentPosition
		{
			set { currentPosition = value; }
			get { return currentPosition; }
		}

		public override double Duration
		{
			get
			{
				// The result is totalSampleCount divided by bytesPerSecond in floating point, so
				// 88200 over 44100 gives 2.0. With bytesPerSecond at 0 the result is infinity, or
				// NaN when the count is also 0.
				double duration = (double)totalSampleCount/(double)bytesPerSecond;
				return duration;
			}
		}

		public bool AllowOverwrites
		{
			set { allowOverwrites = value; }
			get { return allowOverwrites; }
		}

		public abstract bool VerifyRecordability ();
	}
}
