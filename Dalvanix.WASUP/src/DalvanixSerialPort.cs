using System;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using System.Diagnostics;

namespace Dalvanix.WASUP
{
	/// <summary>
	/// Serial port that hands each received byte to subscribers of OnRxChar through the
	/// DataReceived event.
	/// </summary>
	public class DalvanixSerialPort : SerialPort, ICommStream
	{
		protected static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		// Member Variables

		/// <summary>
		/// This flag signals the thread that it should terminate
		/// </summary>
		private Boolean m_Terminate = false;

		// Public Events
		/// <summary>
		/// The RxChar event handler.  Byte received will be passed as 
		/// a parameter to the delegate
		/// </summary>
		private RxChar m_OnRxChar;
		private bool m_cts = true;

		// Constructors
		public DalvanixSerialPort()
		{
			// set the property to call the event when any char is in the buffer
			ReceivedBytesThreshold = 1;
			// Default 10 ms timeout; the parameterised constructors raise it to 3000 ms.
			ReadTimeout = 10;

			// Add the OnDataReceived method
			this.DataReceived += new SerialDataReceivedEventHandler(DalvanixSerialPort_DataReceived);
		}

		public DalvanixSerialPort(
			string port,
			Int32 baud,
			Parity parity,
			Int32 databits,
			StopBits stopbits)
			: this()
		{
			PortName = port;
			BaudRate = baud;
			Parity = parity;
			DataBits = databits;
			StopBits = stopbits;
			ReadTimeout = 3000;		// 3000 msec = 3 second
		}

		// "Port",Baud Rate,"Parity(N,O,E,M,S)","Data Bits","Stop Bits(0,1,1.5,2)"
		public DalvanixSerialPort(string strConnectString)
			: this()
		{
			string[] results;
			string connectstring = strConnectString.Trim();
			results = connectstring.Split(',');

			if (results.Length > 0)
			{
				if (results[0].Length > 0)
				{
					PortName = results[0];
					if (results.Length > 1)
					{
						BaudRate = int.Parse(results[1]);
						if (results.Length > 2)
						{
							switch (results[2])
							{
								case "E":
									Parity = Parity.Even;
									break;
								case "M":
									Parity = Parity.Mark;
									break;
								case "O":
									Parity = Parity.Odd;
									break;
								case "S":
									Parity = Parity.Space;
									break;
								default:
									Parity = Parity.None;
									break;
							}
							if (results.Length > 3)
							{
								DataBits = int.Parse(results[3]);
								if (results.Length > 4)
								{
									switch (results[4])
									{
										case "0":
										case "1":
											StopBits = StopBits.One;
											break;
										case "1.5":
											StopBits = StopBits.OnePointFive;
											break;
										case "2":
											StopBits = StopBits.Two;
											break;
										default:
											// SerialPort rejects StopBits.None, so "0" and an
											// unrecognised stop-bit string map to one stop bit.
											StopBits = StopBits.One;
											break;
									}
								}
							}
						}
					}
				}
			}
			ReadTimeout = 3000;		// 3000 msec = 3 second
		}

		public DalvanixSerialPort(string port,
			bool IsSDI12)
			: this()
		{
			// set the property to call the event when any char is in the buffer
			ReceivedBytesThreshold = 1;
			ReadTimeout = 10;
			
				PortName = port;
				BaudRate = 115200;
				Parity = Parity.Even;
				DataBits = 8;
				StopBits = StopBits.One;
				ReadTimeout = 3000;		// 3000 msec = 3 second
		}

		// Protected Methods

		/// <summary>
		/// The method that loops until the thread is shut down
		/// or until the port is closed
		/// </summary>
		private void DoReadThread()
		{
			// need to catch these exceptions to prevent an error box from
			// getting called in the thread
			while (m_Terminate == false)
			{
				try
				{
					if (m_OnRxChar != null)
					{
						if (IsOpen)
						{
							// this loop will empty the buffer...
							while (BytesToRead > 0)
							{
								try
								{
									log.Debug("Calling OnRxChar in DoReadThread");
									m_OnRxChar(ReadByte());
								}
								catch (System.ApplicationException ae)
								{ }
								catch (Exception e)
								{ }
							}
						} // if port Open
					} // if OnrxChar!=null
				} // try
				catch (Exception e)
				{ }
			} // while
		} // DoReadThread

		public string[] GetComPorts()
		{
			string[] ports = null;
			try
			{
				ports = SerialPort.GetPortNames();
			}
			catch
			{ }
			return ports;
		}

		public string GetConnectString()
		{
			string connstring = PortName + ",";
			connstring = connstring + BaudRate.ToString() + ",";
			// Uses the first letter of the Parity name (N, O, E, M, S), which matches the letters
			// the string constructor parses.
			connstring = connstring + Parity.ToString().Substring(0, 1) + ",";
			connstring = connstring + DataBits.ToString() + ",";
			if (StopBits == StopBits.None)
			{
				connstring = connstring + "0";
			}
			else if (StopBits == StopBits.One)
			{
				connstring = connstring + "1";
			}
			else if (StopBits == StopBits.OnePointFive)
			{
				connstring = connstring + "1.5";
			}
			else if (StopBits == StopBits.Two)
			{
				connstring = connstring + "2";
			}
			return connstring;
		}

		// DalvanixSerialPort_DataReceived is a Data Recieved event handler.  
		// sender is the Serial Port sending the event.  
		public void DalvanixSerialPort_DataReceived(
			object sender,
			SerialDataReceivedEventArgs e)
		{
			if (m_OnRxChar != null)
			{
				if (e.EventType == SerialData.Chars)
				{
					try
					{
						// Counts down a snapshot of BytesToRead, so bytes arriving during the loop
						// wait for the next event.
						int tobytes = this.BytesToRead;
						// this loop will empty the buffer...
						while (tobytes > 0)
						{
							try
							{
								// Counted before the read, so a ReadByte that throws (port
								// closed) still ends the loop.
								tobytes--;
								m_OnRxChar(ReadByte());
							}
							catch (System.ApplicationException ae)
							{ }
							catch (Exception ex)
							{ }
						}
					}
					catch (Exception ex)
					{ }
				} // if chars
			} // if(onrxchar!=null)
		} // end OnRecieved

		protected override void Dispose(bool disposing)
		{
			try
			{
				base.Dispose(disposing);
			}
			catch { }

			// signal the child thread it's time to terminate...
			m_Terminate = true;
		}

		public new byte ReadByte()
		{
			return (byte)base.ReadByte();
		}

		// Public Properties

		// setup event so people can use "+=" to subscribe...
		public event RxChar OnRxChar
		{
			add { m_OnRxChar += value; }
			remove { m_OnRxChar -= value; }
		}

		public bool CTS // get/set private comm var: false for net port
		{
			get
			{
				return m_cts;
			}
			set
			{
				m_cts = value; // False = net port
			}
		}

		public string ReadString()
		{
			String rstring = String.Empty;
			try
			{
				rstring = ReadLine();
			}
			catch
			{
				// A timeout or any other read failure comes back as the literal "TIMEOUT" rather
				// than an exception.
				rstring = "TIMEOUT";
			}
			return rstring;
		}

		public void SendBreak(int brkDelayMs)
		{
			BreakState = true;
			StopWatchMs(brkDelayMs);
			BreakState = false;

		}

		public void StopWatchMs(int ms)
		{
			// This method uses a Stopwatch since Thread.Sleep isn't accurate enough
			Stopwatch stopWatch = Stopwatch.StartNew();

			// Busy-waits, holding a CPU core for the whole break duration.
			do
			{ } while (stopWatch.ElapsedMilliseconds < ms);

			stopWatch.Stop();
		}

		#region ICommStream Members

		
		void ICommStream.Write(byte[] buffer, int offset, int count)
		{
			Write(buffer, offset, count);
		}

		bool ICommStream.IsOpen
		{
			get { return IsOpen; }
		}

		#endregion
	}
}
