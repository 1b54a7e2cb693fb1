/*
 * Parses a measurement command reply string: the first character is the address, the next three
 * digits are the measurement time, and the rest is the value count. Replies longer than seven
 * characters instead hold a three-digit count followed by a baud rate, and are marked extended. If
 * any conversion throws, Clear resets every field, so Successful stays false.
 */
using System;

namespace Dalvanix.WASUP
{
	public class SDI12MeasureCmdResponse
	{
		public bool Successful = false;
		public int MeasureTime = 0;
		public int NumValues = 0;
		public bool isXtended = false;
		public char Addr = '\0';
		public int BaudRate = 1200;
		public SDI12MeasureCmdResponse() { }
		public SDI12MeasureCmdResponse(string CmdRespStr)
		{
			try
			{
				CmdRespStr = CmdRespStr.Trim();

				Clear();

				if (CmdRespStr.Length > 0)
				{
					Addr = CmdRespStr[0];
				}

				// Needs at least five characters: "00105" gives address '0', time 10 and 5 values,
				// and "00100051200" gives time 10, 5 values and baud 1200.
				if (CmdRespStr.Length > 4)
				{
					string snippet = CmdRespStr.Substring(1, 3);
					MeasureTime = Convert.ToInt32(snippet);
					if (CmdRespStr.Length <= 7)
					{
						snippet = CmdRespStr.Substring(4);
						NumValues = Convert.ToInt32(snippet);
					}
					else
					{
						snippet = CmdRespStr.Substring(4, 3);
						NumValues = Convert.ToInt32(snippet);
						snippet = CmdRespStr.Substring(7);
						BaudRate = Convert.ToInt32(snippet);
						isXtended = true;
					}

					Successful = true;
				}
			}
			catch
			{
				Clear();
			}
		}

		public void Clear()
		{
			Successful = false;
			MeasureTime = 0;
			NumValues = 0;
			BaudRate = 1200;
			isXtended = false;
			Addr = '\0';
		}
	}

}
