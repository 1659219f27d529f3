namespace WelmeTor.Service.Core.Helper
{
    /// <summary>
    /// Named by a using static line in VisitorRepository; the enums themselves live in
    /// Dtos.Enums.
    /// </summary>
    public static class Enum
    {
    }
}
