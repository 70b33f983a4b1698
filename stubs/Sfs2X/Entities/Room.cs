// Part of the SmartFox client replacement: a room the client joined.
namespace Sfs2X.Entities
{
    public class Room
    {
        public Room(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; private set; }

        public string Name { get; private set; }
    }
}
