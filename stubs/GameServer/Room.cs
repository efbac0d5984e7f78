// Part of the plain stand-in for the game's servers (see Program.cs): the game rooms.
namespace GameServer
{
    public partial class Server
    {
        public const uint DeskCount = 10;

        void HandleRoom(Connection c, Wire w)
        {
            Log("room: no answer for " + w.header.bMainID + "/" + w.header.bAssistantID);
        }

        int Seated(Game g) { return 0; }

        void LeaveRoom(Connection c, Game g) { }
    }
}
