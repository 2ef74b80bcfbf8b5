using System;
using System.Security.Principal;
using System.Text;

namespace BrireLix.QubeXL.Objects
{
    /// <summary>
    /// The security identifier of the user running the model. Under Mono, WindowsIdentity has no
    /// SID or groups (they throw NotImplementedException): the user is then named by a SID made
    /// from the account name in the Unix-user authority (S-1-22-1-n) and is in no groups.
    /// </summary>
    internal static class CurrentUser
    {
        private static readonly Lazy<SecurityIdentifier> _sid = new Lazy<SecurityIdentifier>(() =>
        {
            try
            {
                return WindowsIdentity.GetCurrent().User;
            }
            catch (NotImplementedException)
            {
                uint hash = 2166136261;
                foreach (var b in Encoding.UTF8.GetBytes(Environment.UserName))
                    hash = (hash ^ b) * 16777619;
                return new SecurityIdentifier("S-1-22-1-" + hash);
            }
        });

        public static SecurityIdentifier Sid => _sid.Value;

        public static bool InGroup(SecurityIdentifier sid)
        {
            try
            {
                return WindowsIdentity.GetCurrent().Groups.Contains(sid);
            }
            catch (NotImplementedException)
            {
                return false;
            }
        }
    }
}
