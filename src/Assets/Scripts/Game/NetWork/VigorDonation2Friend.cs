public class VigorDonation2Friend
{
    public ulong RoleId;
}
