/// <summary>
/// Nests the Instrument enum, whose only value, FloodFill, ColorusController stores.
/// </summary>
public class InstrumentsList
{
    public enum Instrument
    {
        FloodFill
    }
}
