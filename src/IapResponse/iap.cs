/*
 * Serializable data holders for an in-app purchase status, response and error, each with a method
 * that builds a multi-line text dump of its fields under a bracketed header.
 */
using System;
using System.Text;
using UnityEngine;

namespace IapResponse
{
	[Serializable]
	public class Status
	{
		public string code		= null;
		public string message	= null;

		public string toString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder("[Status]\n");
			sb.Append( "code: " +  code + "\n" );
			sb.Append( "message: " +  message + "\n" );

			return sb.ToString();
		}
	}

	[Serializable]
	public class Response
	{
		public string api_version		= null;
		public string identifier		= null;
		public string method			= null;
		public Result result				= null;

		public string toString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder("[Response]\n");
			sb.Append( "api_version: " + api_version + "\n" );
			sb.Append( "identifier: " + identifier + "\n" );
			sb.Append( "method: " + method + "\n" );

			// The nested result is added after a blank line only when present; null string fields
			// above print as empty text, since string concatenation treats null as empty.
			if( result != null ) { sb.Append( "\n" + result.ToString() ); }

			return sb.ToString();
		}
	}
}

namespace IapError
{
	[Serializable]
	public class Error
	{
		public string requestId		= null;
		public string errorCode		= null;
		public string errorMessage	= null;

		public string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder("[Error]\n");
			sb.Append( "requestId: " + requestId + "\n" );
			sb.Append( "errorCode: " + errorCode + "\n" );
			sb.Append( "errorMessage: " + errorMessage + "\n" );

			return sb.ToString();
		}
	}
}
