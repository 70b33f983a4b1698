// Part of the SmartFox client replacement: a user known to the client.
namespace Sfs2X.Entities
{
    public class User
    {
        public User(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; private set; }

        public string Name { get; private set; }
    }
}
