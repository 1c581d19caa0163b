using System;
using System.Net.Sockets;

namespace _16_MM
{
	/// <summary>
	/// TCP client for a network printer: Send connects on first use and writes the whole buffer,
	/// Receive reads one status byte, Close ends the connection. Failures are not thrown; they
	/// leave their message in error.
	/// </summary>
	public class mySocket
	{
		public string error = "";

		private TcpClient client = null;
		private NetworkStream stream = null;

		/// <summary>
		/// Returns false, with the reason in error, when the host cannot be reached or the write
		/// fails.
		/// </summary>
		public bool Send(byte[] data, string ip, int port)
		{
			error = "";
			try
			{
				if (client == null)
				{
					client = new TcpClient();
					client.Connect(ip, port);
					stream = client.GetStream();
				}
				stream.Write(data, 0, data.Length);
				stream.Flush();
				return true;
			}
			catch (Exception e)
			{
				error = e.Message;
				return false;
			}
		}

		/// <summary>
		/// Waits for the next byte from the printer. With no connection, a closed connection or a
		/// read error b keeps the value it came in with and error says why.
		/// </summary>
		public void Receive(ref byte b)
		{
			if (stream == null)
			{
				error = "Not connected.";
				return;
			}
			try
			{
				int r = stream.ReadByte();
				if (r == -1) error = "Connection closed by the printer.";
				else b = (byte)r;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public void Close()
		{
			if (stream != null) stream.Close();
			if (client != null) client.Close();
			stream = null;
			client = null;
		}
	}
}
