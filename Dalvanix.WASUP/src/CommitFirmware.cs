/*
 * Wraps a byte buffer and exposes Duration, read through the base class as an unsigned short at
 * offset 0.
 */
using System;

namespace Dalvanix.WASUP
{
	public class CommitFirmware : DalvanixWASUPBaseNotify
	{
		private const int IDX_DURATION = 0;

		public uint Duration
		{
			get { return GetUShort(IDX_DURATION); }
		}

		public CommitFirmware()
			: base()
		{ }

		public CommitFirmware(byte[] buf)
			: this()
		{
			Buffer = buf;
		}
	}
}
