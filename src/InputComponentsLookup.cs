/// <summary>
/// Index table for the Input context, which has zero components, so both arrays are empty.
/// </summary>
public static class InputComponentsLookup {

    public const int TotalComponents = 0;

    public static readonly string[] componentNames = { };

    public static readonly System.Type[] componentTypes = { };
}
