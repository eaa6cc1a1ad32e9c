/// <summary>
/// Has no members, so an instance holds nothing beyond its object identity.
/// </summary>
public class robot_data_sync
{
}
