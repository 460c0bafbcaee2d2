/*
 * Sends strings as UDP datagrams and polls for incoming ones each frame, keeping the last
 * message's text in recevied and setting boadcast. The socket is static, so one socket bound to
 * the port serves every instance. Start must create it before setinput is called.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class CreateServer : MonoBehaviour
{
    public string address = "255.255.255.255";
    public int port = 8888;
    public bool boadcast;
    public string recevied = string.Empty;
    static UdpClient socket;

    void Start()
    {
        if (socket == null)
        {
            socket = new UdpClient(new IPEndPoint(IPAddress.Any, port));
            socket.EnableBroadcast = true;
        }
    }

    public void setinput(string input)
    {
        byte[] data = Encoding.UTF8.GetBytes(input);
        socket.Send(data, data.Length, address, port);
    }

    void Update()
    {
        // At most one datagram is read per frame.
        if (socket != null && socket.Available > 0)
        {
            IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
            NetworkBroadcastResult result = new NetworkBroadcastResult();
            result.broadcastData = socket.Receive(ref sender);
            result.serverAddress = sender.Address.ToString();
            recevied = Encoding.UTF8.GetString(result.broadcastData);
            boadcast = true;
        }
    }
}
