// Stand-in for PUN's Room: the room this client is in, with all its properties.
public class Room : RoomInfo
{
	internal Room(string roomName) : base(roomName, null) {}
}
