/// <summary>
/// An empty class with no fields or members, so instances carry no data.
/// </summary>
public class hp_change_detail_pct
{
}
