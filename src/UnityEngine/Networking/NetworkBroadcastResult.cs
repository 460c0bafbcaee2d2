/*
 * Holds a server address string alongside the raw broadcast payload bytes.
 */
namespace UnityEngine.Networking
{
	public struct NetworkBroadcastResult
	{
		public string serverAddress;
		public byte[] broadcastData;
	}
}
