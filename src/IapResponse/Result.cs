// Stand-in for the in-app billing response classes (IapResponse.Result): Response.result names it and nothing reads it.
using System;

namespace IapResponse
{
	[Serializable]
	public class Result
	{
	}
}
