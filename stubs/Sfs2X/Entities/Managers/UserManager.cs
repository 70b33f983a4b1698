// Part of the SmartFox client replacement: the users the client knows, by id.
using System.Collections.Generic;

namespace Sfs2X.Entities.Managers
{
    public class UserManager
    {
        private readonly Dictionary<int, User> usersById = new Dictionary<int, User>();

        internal void AddUser(User user)
        {
            usersById[user.Id] = user;
        }

        internal void Clear()
        {
            usersById.Clear();
        }

        public User GetUserById(int id)
        {
            User user;
            usersById.TryGetValue(id, out user);
            return user;
        }
    }
}
