/*
 * Prefixes messages with "PostProcess: " and writes them to the Unity console.
 */
using UnityEditor;
using UnityEditor.Callbacks;
using UnityEngine;
using UnityEditor.XCodeEditor;

public static class XCodePostProcess
{
	public static void Log( string message )
	{
		UnityEngine.Debug.Log( "PostProcess: "+message );
	}
}
