/*
 * A multiplayer participant that keeps the base profile's name, id and avatar.
 */
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi.Multiplayer {
public class Player : PlayGamesUserProfile
{
    internal Player(string displayName, string playerId, string avatarUrl)
        : base(displayName, playerId, avatarUrl)
    {

    }
};
}
