/*
 * Holds port and NAT-punch settings, but Awake only logs a notice that the remote server is
 * disabled.
 */
using UnityEngine;
using System;

namespace FlyingWormConsole3
{
public class ConsoleProRemoteServer : MonoBehaviour
{
	public int port = 51000;    //port number
	public bool useNATPunch;

	public void Awake()
	{
		Debug.Log("Console Pro Remote Server is disabled in release mode, please use a Development build or define DEBUG to use it");
	}
}
}
