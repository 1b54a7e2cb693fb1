/*
 * Wraps one session with a device reached through a Protocol object. The constructor copies the
 * open-connection reply and reads the session settings from fixed offsets in it: maximum data
 * size, timeout, access levels and connection id. It also pushes the timeout and buffer size into
 * the Protocol. Each command method builds a frame of MCB, connection id, command byte and a
 * two-byte data length (low byte first), sends it through SendMessage, checks Success and
 * DataLength, and either returns parsed data or throws WASUPException. OpenConnection creates the
 * session and adds it to Protocol.Connections, and Close sends the close command and removes it on
 * an accepted reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Dalvanix.WASUP
{
	public class IOConnection : IDisposable
  {
    /// <summary>
    /// Private copy of the reply that created this connection. The properties read fixed offsets in
    /// it: 0 MCB, 1 connection id, 5–6 maximum size, 7–8 timeout, 9 access levels, 10 current
    /// level. Setting MCB or ConnectionId changes this copy, and every later frame uses the changed
    /// value.
    /// </summary>
    private byte[] m_buffer;
    /// <summary>
    /// Null when the object was built by QueryConnection. SendMessage and SendMessageList then
    /// throw, and Close returns true without sending anything.
    /// </summary>
    private Protocol m_wasup;
    public bool FWUpdateInProgress = false;

		/// <summary>
		/// Close's result is ignored here, so a rejected close leaves this object in
		/// Protocol.Connections.
		/// </summary>
		public void Dispose()
		{
			CloseStreams();
      Close();
		}

		public UInt16 MaxBufferSize
		{
			get
			{
				// Read with BitConverter, so the two bytes are combined in host byte order.
				return BitConverter.ToUInt16(m_buffer, 5);
			}
		}

		public UInt16 Timeout
		{
			get
			{
				return BitConverter.ToUInt16(m_buffer, 7);
			}
		}

		public byte AccessLevels
		{
			get
			{
				return m_buffer[9];
			}
		}

		public byte AccessLevel
		{
			get
			{
				return m_buffer[10];
			}
		}

		public byte ConnectionId
		{
			get
			{
				return m_buffer[1];
			}
			set
			{
				m_buffer[1] = value;
			}
		}

		public byte MCB
		{
			get
			{
				return m_buffer[0];
			}

			set
			{
				m_buffer[0] = value;
			}
		}

		public IOConnection(byte[] buf, Protocol wasup, byte bMCB)
		{
			// The caller's buffer is copied, so later changes to it do not affect this connection.
			m_buffer = new byte[buf.Length];
			Array.Copy(buf, m_buffer, buf.Length);
			// Overwrites byte 0 of the copy, so MCB comes from the argument, not from the reply.
			MCB = bMCB;

			if (wasup != null)
			{
				// The Protocol's timeout and receive buffer size are taken from this reply, which
				// affects all later traffic on that Protocol.
				wasup.DefaultCommTimeout = this.Timeout;
				wasup.ReceiveBufferSize = this.MaxBufferSize;
				m_wasup = wasup;
				// Byte 11 of the reply replaces byte 1. Without a Protocol, byte 1 of the reply is
				// kept as the id.
				this.ConnectionId = buf[11];
			}
		}

		public override string ToString()
		{
			// Argument {4} is the connection id, so it prints first even though it is passed last.
			return string.Format("ConnectionId: {4} Maximum allowed data length: {0} Recommended timeout: {1} Supported access levels: {2} Current access level: {3}", 
				this.MaxBufferSize, this.Timeout, this.AccessLevels, this.AccessLevel, this.ConnectionId);
		}

		public IOBuffer SendMessage(byte[] buf)
		{
			if (m_wasup == null)
				throw new Exception("[Connection.SendMessage] WASUP Protocol Object is Nullable!");
			return m_wasup.SendMessage(buf, false);
		}

		public List<IOBuffer> SendMessageList(byte[] buf)
		{
			if (m_wasup == null)
				throw new Exception("[Connection.SendMessage] WASUP Protocol Object is Nullable!");
			return m_wasup.SendMessageList(buf, false);
		}

		/// <summary>
		/// The two data bytes are the space id and the access mode. The reply buffer becomes the
		/// state of the new DalvanixStream.
		/// </summary>
		public DalvanixStream OpenStream(byte SpaceId, byte AccessMode)
		{
			byte[] packet = new byte[7];
			packet[0] = MCB;
			packet[1] = this.ConnectionId;
			packet[2] = (byte)WellKnownCommands.FSOpen;
			packet[3] = 2; //DataLength
			packet[4] = 0;
			packet[5] = SpaceId;
			packet[6] = AccessMode;

			IOBuffer buffer;
			int cnt = 0;

			// Only a timeout is retried, for at most three sends with a 2 s pause after each
			// failed one. Any other failure breaks out and throws at once. A successful reply
			// whose length field is below 16 throws without a retry.
			while (true)
			{
				++cnt;
				buffer = SendMessage(packet);
				if (buffer.Success)
				{
					if (BitConverter.ToInt16(buffer.buffer, 3) < 16)
					{
						throw new WASUPException("Unable to Open the File Space " + SpaceId, buffer);
					}
					return new DalvanixStream(this, buffer.buffer);
				}
				else if (buffer.MCB.Timeout && cnt < 3)
				{
					System.Threading.Thread.Sleep(2000);
					continue;
				}
				break;
			}

			throw new WASUPException("Communications error # " + buffer.MCB.ToString(), buffer);
		}

		/// <summary>
		/// Same exchange as the other overload, with the file name bytes appended after the access
		/// mode. The data length counts the space id, the access mode and the name, and only its
		/// low byte is set.
		/// </summary>
		public DalvanixStream OpenStream(byte SpaceId, byte AccessMode, byte[] FileName)
		{
			int FileNameLength = 2 + FileName.Length; //spaceid and accessmode are 2 bytes
			byte[] packet = new byte[5 + FileNameLength]; //MCB connId parm1 parm2 + FileName.length
			packet[0] = MCB;
			packet[1] = this.ConnectionId;
			packet[2] = (byte)WellKnownCommands.FSOpen;
			packet[3] = (byte)FileNameLength;
			packet[4] = 0;
			packet[5] = SpaceId;
			packet[6] = AccessMode;
			Array.Copy(FileName, 0, packet, 7, FileName.Length);

			IOBuffer buffer;
			int cnt = 0;

			while (true)
			{
				++cnt;
				buffer = SendMessage(packet);
				if (buffer.Success)
				{
					if (BitConverter.ToInt16(buffer.buffer, 3) < 16)
					{
						throw new WASUPException("Unable to Open the File Space " + SpaceId, buffer);
					}
					return new DalvanixStream(this, buffer.buffer);
				}
				else if (buffer.MCB.Timeout && cnt < 3)
				{
					System.Threading.Thread.Sleep(2000);
					continue;
				}
				break;
			}

      throw new WASUPException("Communications error # " + buffer.MCB.ToString(), buffer);
		}

		public void CloseStreams()
		{
		}

		/// <summary>
		/// Needs a successful reply with DataLength of at least 8. A failure throws a plain
		/// Exception carrying the reply in hex, not a WASUPException.
		/// </summary>
		public IOBuffer RequestNetwork(byte RequestType)
		{
			byte[] message = new byte[7];
			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.NetworkCommand;
			message[3] = 2; //DataLength
			message[4] = 0;
			message[5] = (byte)NetworkCommands.NetworkRequest;
			message[6] = RequestType;

			IOBuffer response = SendMessage(message);
			if (response.Success && response.DataLength >= 8)
			{
				return response;
			}

			throw new Exception("RequestNetwork Failed. ack: " + response.HexString);
		}

		public IOBuffer ReadNetworkDeviceSingle(UInt32 SerialId)
		{
			byte[] message = new byte[11];
			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.NetworkCommand;
			message[3] = 6; //DataLength
			message[4] = 0;
			message[5] = (byte)NetworkCommands.QueryNetwork;
			message[6] = (byte)NetQueryType.IndividualInfo; //Serial Number
      // The four serial bytes are copied in host byte order.
      Array.Copy(BitConverter.GetBytes(SerialId), 0, message, 7, 4);

			int attempts = 0;
			int maxattempts = 3;
			IOBuffer response = null;
			// Every failure is retried, timeouts included, for up to three sends with 500 ms
			// between them and no pause after the last. The last reply is attached to the
			// exception.
			while (true)
			{
				++attempts;

				response = SendMessage(message);
				if (response.Success && response.DataLength >= 19)
				{
					return response;
				}

				if (attempts >= maxattempts)
				{
					break;
				}

				Thread.Sleep(500);
			}
			
			throw new WASUPException("ReadNetworkDevice Failed", response);
		}

		public List<IOBuffer> ReadNetworkDevice(byte QueryType)
		{
			byte[] message = new byte[7];

			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.NetworkCommand;
			message[3] = 2; //DataLength
			message[4] = 0;
			message[5] = (byte)NetworkCommands.QueryNetwork;
			message[6] = QueryType;

			int attempts = 0;
			int maxattempts = 3;
			List<IOBuffer> lst;
			// Retries only while the list is empty. Because the test is attempts > maxattempts, it
			// makes four sends and three pauses before throwing.
			while (true)
			{
				++attempts;

				lst = SendMessageList(message);
				if (lst.Count > 0)
				{
					break;
				}

				if (attempts > maxattempts)
				{
					throw new Exception("Unable to read devices on the network.");
				}

				Thread.Sleep(500);
			}

      return lst;
    }

		public bool SetPassThruAddress(ulong MACAddress)
		{
			byte[] message = new byte[14];
			byte[] mac = new byte[8];
			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.UseDevice;
			message[3] = 9; //DataLength
			message[4] = 0;
			message[5] = (byte)UseDeviceOperation.SetAddress;
			// The host-order bytes of the address are reversed before sending. On a little-endian
			// host the most significant byte therefore goes first.
			Array.Copy(BitConverter.GetBytes(MACAddress), 0, mac, 0, 8);
			Array.Reverse(mac);
			Array.Copy(mac, 0, message, 6, 8);

			IOBuffer response = SendMessage(message);
			// Returns true or throws, never false.
			if (response.Success)
			{
				return true;
			}

      throw new WASUPException("Unable to communicate with the remote device. Failed to set the pass through address.", response);
		}

		/// <summary>
		/// Data is the single ClearAddress operation byte, sent under the ClearDevice command.
		/// </summary>
		public bool ClearPassThruAddress()
		{
			byte[] message = new byte[6];
			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.ClearDevice;
			message[3] = 1; //DataLength
			message[4] = 0;
			message[5] = (byte)UseDeviceOperation.ClearAddress;

			IOBuffer response = SendMessage(message);
			if (response.Success)
			{
				return true;
			}

      throw new WASUPException("Unable to communicate with the remote device. Failed to clear the pass through address.", response);
		}

		/// <summary>
		/// The frame is only the header, with a zero data length.
		/// </summary>
		public bool ResetDeviceConfiguration()
		{
			byte[] message = new byte[5];
			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.ResetConfig;
			message[3] = 0; //DataLength
			message[4] = 0;

			IOBuffer response = SendMessage(message);
			if (response.Success)
			{
				return true;
			}

			throw new WASUPException("Unable to reset device configuration.", response);
		}

		public bool SetDataLinkNetworkId(UInt32 NetworkId)
		{
			byte[] message = new byte[11];
			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.NetworkCommand;
			message[3] = 6; //DataLength
			message[4] = 0;
			message[5] = (byte)NetworkCommands.SetInstallerMode;
			message[6] = 0; //SetNetworkId
			// The network id follows subcommand byte 0 as four bytes in host order.
			Array.Copy(BitConverter.GetBytes(NetworkId), 0, message, 7, 4);

			IOBuffer response = SendMessage(message);
			if (response.Success)
			{
				return true;
			}

			throw new WASUPException("Unable to set the Data Link network id. The Data Link will not be able to communicate with the network.", response);
		}

		public byte AddSensor(byte SensorType, byte SensorPortNumber)
		{
			byte[] message = new byte[8];
			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.SensorCommand;
			message[3] = 3; //DataLength
			message[4] = 0;
			message[5] = (byte)SensorCommands.AddSensor;
			message[6] = SensorType;
			message[7] = SensorPortNumber;

			IOBuffer response = SendMessage(message);
			if (response.Success)
			{
				// The value returned on success is byte 8 of the reply.
				return response.buffer[8];
			}

			// The reason is a timeout or the status byte at offset 5 of the reply. A status not in
			// the switch leaves the reason empty.
			string reason = String.Empty;
			if (response.MCB.Timeout)
			{
				reason = "Timed out while trying to add sensor.";
			}
			else
			{
				switch (response.buffer[5])
				{
					case (byte)(SensorCommands.NoNewSensor):
						reason = "No new sensor detected";
						break;
					case (byte)(SensorCommands.Error):
						reason = "SDI sensor installed improperly";
						break;
					case (byte)(SensorCommands.NewSensorInstalled):
						// The same status reads as "all ports in use" when the automatic port was
						// requested, and as a busy port otherwise.
						reason = (SensorPortNumber == (byte)References.SensorPortAuto) ? "All ports are in use" : "Requested sensor port is in use";
						break;
					case (byte)(SensorCommands.FailedToSetAddress):
						reason = "Failed to set sensor address";
						break;
					case (byte)(SensorCommands.SensorHardwareIdNotAvail):
						reason = "Failed to return sensor id";
						break;
				}
			}

      throw new WASUPException("AddSensor Failed. Reason: " + reason, response);
    }

     /// <summary>
     /// Lets the device pick the port by passing References.SensorPortAuto.
     /// </summary>
     public byte AddSensor(byte SensorType)
     {
        return AddSensor(SensorType, (byte)References.SensorPortAuto);
     }

		public void DeleteSensor(byte SensorType, byte SensorPortNumber)
		{
			byte[] message = new byte[8];
			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.SensorCommand;
			message[3] = 3; //DataLength
			message[4] = 0;
			message[5] = (byte)SensorCommands.RemoveSensor;
			message[6] = SensorType;
			message[7] = SensorPortNumber;

			IOBuffer response = SendMessage(message);
			if (response.Success)
			{
				return;
			}

      throw new WASUPException("DeleteSensor Failed", response); 
    }

		public byte[] MeasureSensor(byte Type, byte PortNumber)
		{
			byte[] message = new byte[8];
			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.SensorCommand;
			message[3] = 3; //DataLength
			message[4] = 0;
			message[5] = (byte)SensorCommands.MeasureSensor;
			message[6] = Type;
			message[7] = PortNumber;

			IOBuffer response = SendMessage(message);
			// Requires at least 16 data bytes, and copies 16 bytes starting at offset 8.
			if (response.Success && response.DataLength >= 16)
			{
				byte[] sensorRaw = new byte[16];
				Array.Copy(response.buffer, 8, sensorRaw, 0, 16);

				return sensorRaw;
			}

      throw new WASUPException("MeasureSensor Failed", response); 
    }

		/// <summary>
		/// Sends MeasureSensor with only a one-byte id, so the data length is 2. Copies 16 bytes
		/// from offset 7. Returns null on failure instead of throwing, so callers must check for
		/// null.
		/// </summary>
		public byte[] ReadSensorRaw(byte SensorId)
		{
			byte[] message = new byte[7];
			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.SensorCommand;
			message[3] = 2; //DataLength
			message[4] = 0;
			message[5] = (byte)SensorCommands.MeasureSensor;
			message[6] = SensorId;

			IOBuffer response = SendMessage(message);
			if (response.Success)
			{
				byte[] sensorRaw = new byte[16];
				Array.Copy(response.buffer, 7, sensorRaw, 0, 16);

				return sensorRaw;
			}

			return null;
		}

		public byte GeneratePCLog(byte[] LogText)
		{
			// The text field has a fixed width of 16 bytes. Shorter text leaves trailing zero
			// bytes, and longer text makes Array.Copy throw ArgumentException.
			byte[] message = new byte[7 + 16];
			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.MiscCommand;
			message[3] = (byte)(16 + 2); // 2 for the command and subcommand bytes // X - 5 = Datalength (length of bytes following the messagelength)
			message[4] = 0; //MessageLength Byte2
			message[5] = (byte)MiscCommands.PCLogCommand;
			message[6] = (byte)PCLogCommand.GeneratePCLogEntry;

			Array.Copy(LogText, 0, message, 7, LogText.Length);

			IOBuffer response = SendMessage(message);
			// Success also requires the status byte at offset 7 to be zero.
			if (response.Success && response.DataLength >= 8 && response.buffer[7] == 0)
			{
				return (byte)TestLoggerAction.LoggedThis;
			}

			throw new WASUPException("Failed to generate a pc log statement", response); 
		}

		public DateTime GetDeviceTime()
		{
			byte[] message = new byte[7];
			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.MiscCommand;
			message[3] = 2; //DataLength
			message[4] = 0;
			message[5] = (byte)MiscCommands.TimeCommand;
			message[6] = (byte)TimeCommand.GetTime;

			IOBuffer response = SendMessage(message);
			if (response.Success && response.buffer.Length > 3)
			{
				// The device time is four bytes at offset 7, converted by Protocol.LongToTime.
				return Protocol.LongToTime(BitConverter.ToUInt32(response.buffer, 7));
			}

			throw new WASUPException("Query Time Error", response); 
		}

		public DateTime SetDeviceTime(DateTime newTime)
		{
			UInt32 n = Protocol.TimeToLong(newTime);
			byte[] message = new byte[11];
			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.MiscCommand;
			message[3] = 6; //DataLength
			message[4] = 0;
			message[5] = (byte)MiscCommands.TimeCommand;
			message[6] = (byte)TimeCommand.SetTime;
			Array.Copy(BitConverter.GetBytes(n), 0, message, 7, 4);

			IOBuffer response = SendMessage(message);
			if (response.Success && response.buffer.Length >= 10)
			{
				// Returns the time the device echoes back, which may differ from newTime.
				return Protocol.LongToTime(BitConverter.ToUInt32(response.buffer, 7));
			}

			throw new WASUPException("Set Time Error", response); 
		}

		public string SDICommand(string SDICommand)
		{
			// Lengths come from the character count. For example, a three-character command gives
			// a 9-byte frame with data length 4: the subcommand byte plus the three ASCII bytes.
			byte[] message = new byte[SDICommand.Length + 6];
			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.MiscCommand;
			message[3] = (byte)(SDICommand.Length + 1); //DataLength
			message[4] = 0;
			message[5] = (byte)MiscCommands.RawSDICommand;

			Array.Copy(Encoding.ASCII.GetBytes(SDICommand), 0, message, 6, SDICommand.Length);

			IOBuffer response = SendMessage(message);
			// The reply must echo RawSDICommand at offset 5. The answer text is the DataLength−1
			// bytes that follow it.
			if (response.Success && response.DataLength > 1 && response.buffer[5] == (byte)MiscCommands.RawSDICommand)
			{
				return Encoding.ASCII.GetString(response.buffer, 6, response.DataLength - 1);
			}

      throw new WASUPException("SDICommand Error", response); 
    }

		public IOBuffer QuerySyncStatus(UInt16 BackupImageCounter)
		{
			byte[] message = new byte[8];

			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.FileTransferCommands;
			message[3] = 3; //DataLength
			message[4] = 0;
			message[5] = (byte)SimpleTFlags.SimpleQuerySyncStatus;
			// The counter is two bytes in host order at offset 6. On success the raw reply, with
			// at least 39 data bytes, is returned for the caller to parse.
			Array.Copy(BitConverter.GetBytes(BackupImageCounter), 0, message, 6, 2);

			IOBuffer buffer = SendMessage(message);
			if (buffer.Success && buffer.DataLength >= 39)
			{
				return buffer;
			}

			throw new Exception("Failed to get sync_status information. ack: " + buffer.HexString);
		}

		public FileSpaceStatus QueryFileStatus(byte handle)
		{
			byte[] message = new byte[6];
			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.FSCommand;
			message[3] = 1; //DataLength
			message[4] = 0;
			// The data is the single handle byte. A reply with at least 20 data bytes is parsed by
			// FileSpaceStatus.
			message[5] = handle;
			IOBuffer response = SendMessage(message);
			if (response.Success && response.DataLength >= 20)
			{
				return new FileSpaceStatus(response);
			}

      throw new WASUPException("QueryFileStatus Failed", response); 
    }

		/// <summary>
		/// Load in new Device Firmware
		/// </summary>
		/// <param name="BinFile">Class that represents the binary file context</param>
		/// <param name="SpaceId">1 or 2.  1 is the update space, two is the archive space</param>
		/// <returns>True if the whole image was written</returns>
		public bool LoadBinaryFirmware(SimpleBIN BinFile, byte SpaceId)
		{
			bool bRet = false;

			// Errors from OpenStream propagate, and the using block disposes the stream even if
			// Write throws.
			using (DalvanixStream stream = OpenStream(SpaceId, (byte)AccessModes.CreateWrite))
			{
				stream.Position = 0;
				// Writes bytes 0 to EndAddress in chunks of the stream's MaxReadWriteSize. The
				// result is true only if the returned count equals EndAddress.
				int WrittenRecords = stream.Write(BinFile.m_buffer, 0, BinFile.EndAddress, stream.MaxReadWriteSize);
				if (WrittenRecords == BinFile.EndAddress)
				{
					bRet = true;
				}
			}

			return bRet;
	  }

		public bool CommitBinaryFirmware(UInt32 CRC, byte FWType, UInt16 ImageRevision)
		{
			bool bCommit = false;

			// The CRC goes into bytes 7–10 in host byte order, and the image revision into bytes
			// 12–13.
			byte[] crc = BitConverter.GetBytes(CRC);
			byte[] message = new byte[14];
			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.RevBinImage;
			message[3] = 9; //DataLength
			message[4] = 0;
			message[5] = (byte)SpecialAdminCommands.CommitDeviceFirmware;
			message[6] = FWType;			
			message[7] = crc[0];
			message[8] = crc[1];
			message[9] = crc[2];
			message[10] = crc[3];
			message[11] = 0xFF;
			Array.Copy(BitConverter.GetBytes(ImageRevision), 0, message, 12, 2);

			IOBuffer response = SendMessage(message);

			// Any other reply, including a failure, returns false rather than throwing.
			if (response.Success && response.DataLength == 3)
			{
				bCommit = (response.buffer[7] == 1 ? true : false);
			}

			return bCommit;
		}

 
		public bool Close()
    {
      // A connection with no Protocol has nothing to close on the device.
      if (m_wasup == null)
        return true;

			CloseStreams();

			byte[] message = new byte[5];
			message[0] = MCB;
			message[1] = ConnectionId;
			message[2] = (byte)WellKnownCommands.CloseConnection;
			message[3] = 0; //lenLO
			message[4] = 0; //lenHI

			IOBuffer response = SendMessage(message);
			// Success is judged by the reply echoing this connection id with a zero length field,
			// not by response.Success. Only then is this object removed from Protocol.Connections.
			if (response.buffer[1] == ConnectionId && BitConverter.ToInt16(response.buffer, 3) == 0)
			{
				m_wasup.Connections.Remove(this);
			  return true;
			}

			return false;
		}

		public static IOConnection OpenConnection(Protocol wasup, string Password, byte bMCB)
		{
			// Connection id 0 is used because none is assigned yet. The data is two zero bytes,
			// the access qualifier, the password and a trailing zero.
			byte[] message = new byte[8 + Password.Length];

			message[0] = bMCB;
			message[1] = 0;
			message[2] = (byte)WellKnownCommands.OpenConnection;
			message[3] = (byte)(3 + Password.Length);
			message[5] = 0;
			message[5] = 0;
			message[6] = (byte)ConnectionQualifiers.AssignedAccess;

			// Encoding.Default depends on the host's code page.
			byte[] pb = System.Text.Encoding.Default.GetBytes(Password);
			Array.Copy(pb, 0, message, 7, pb.Length);
			message[7 + pb.Length] = 0;

			IOBuffer response = wasup.SendMessage(message, false);
			// A reply with fewer than 6 data bytes throws. Otherwise the new connection is built
			// from it and added to Protocol.Connections, which Close later removes it from.
			if (BitConverter.ToInt16(response.buffer, 3) < 6)
			{
				throw new WASUPException("Unable to connect to the device.", response);
			}

			IOConnection connection = new IOConnection(response.buffer, wasup, bMCB);
			wasup.Connections.Add(connection);
			return connection;
		}

		public static IOConnection QueryConnection(Protocol wasup, byte connectionId, byte bMCB)
		{
			// Only the MCB and connection id are set. The command and length bytes stay zero from
			// array initialization.
			byte[] message = new byte[5];
			message[0] = bMCB;
			message[1] = connectionId;

			IOBuffer response = wasup.SendMessage(message, false);
			if (BitConverter.ToInt16(response.buffer, 3) < 6)
			{
				throw new WASUPException("Unable to query the connection.", response);
			}

			// Built without a Protocol, so the result only exposes the reported settings. Sending
			// through it throws, and Close returns true without contacting the device.
			return new IOConnection(response.buffer, null, bMCB);
		}

		public static DeviceRevision QueryDeviceRevision(Protocol wasup, byte bMCB)
		{
			byte[] message = new byte[5];
			message[0] = bMCB;
			message[1] = 0;
			message[2] = (byte)WellKnownCommands.QueryDeviceRevision;
			message[3] = 0; //lenLO
			message[4] = 0; //lenHI

			IOBuffer response = wasup.SendMessage(message); // returns 6+NL+MD bytes, NL and MD

			// Accepts a successful reply with exactly 10 data bytes, or any reply with exactly 50
			// data bytes whatever its success flag.
			if ((response.Success && response.DataLength == 10) || (response.DataLength == 50))
			{
				return new DeviceRevision(response);
			}
			throw new WASUPException("QueryDeviceRevision Failed", response);
		}
		/// <summary>
		/// Same query, but sent through this connection's Protocol with connection id 0, so it
		/// throws when built by QueryConnection.
		/// </summary>
		public DeviceRevision QueryDeviceRevision()
		{			
			byte[] message = new byte[5];
			message[0] = MCB;
			message[1] = 0;
			message[2] = (byte)WellKnownCommands.QueryDeviceRevision;
			message[3] = 0; //lenLO
			message[4] = 0; //lenHI

			IOBuffer response = this.SendMessage(message); // returns 6+NL+MD bytes, NL and MD

            if ((response.Success && response.DataLength == 10) || (response.DataLength == 50))
			{
				return new DeviceRevision(response);
			}
            throw new WASUPException("QueryDeviceRevision Failed", response);
        }

	}
}
