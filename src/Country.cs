// Round rules named after the campaign's countries.
public class Country
{
    // Horizontal: a beam along a row sweeps from top to bottom. Vertical: a beam along a column
    // sweeps from left to right.
    public enum Laser { None, Horizontal, Vertical }
}
