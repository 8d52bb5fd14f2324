/// <summary>
/// Grip settings ordered from Off (0) through Low and Medium to High (3).
/// </summary>
public enum GripLevel
{
	Off,
	Low = 1,
	Medium = 2,
	High = 3
}
