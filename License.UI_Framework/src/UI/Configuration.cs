/*
 * Holds one static, replaceable error handler shared by all its readers.
 */
namespace License.UI;

using Error;

public static class Configuration
{
    /// <summary>
    /// Starts as a new handler configured by Visual(); any assignment replaces it.
    /// </summary>
    public static ErrorHandler ErrorHandler { get; set; } = new ErrorHandler().Visual();
}
