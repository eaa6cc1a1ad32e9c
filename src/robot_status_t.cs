/// <summary>
/// Empty: a reference type with no fields, methods or constructors declared.
/// </summary>
public class robot_status_t
{
}
