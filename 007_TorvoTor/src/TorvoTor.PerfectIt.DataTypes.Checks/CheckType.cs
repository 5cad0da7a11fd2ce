namespace TorvoTor.PerfectIt.DataTypes.Checks
{
    /// <summary>
    /// Smallest declaration the style library needs (owned by the check-engine part): a check,
    /// known by its id.
    /// </summary>
    public class CheckType
    {
        public CheckType(CheckId id, string name)
        {
            Id = id;
            Name = name;
        }

        public CheckId Id { get; }

        public string Name { get; }

        public static CheckType Empty { get; } = new CheckType(CheckId.New(0), string.Empty);
    }
}
