using System;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Events;

namespace GooglePlayGames.BasicApi
{  
	/// <summary>
	/// Delegate that is called when an invitation is received.
	/// </summary>
	/// <param name="invitation">Invitation.</param>
	/// <param name="shouldAutoAccept">"true" if the client should display the invitation inbox; "false" if the
	/// client should auto accept</param>
	public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
