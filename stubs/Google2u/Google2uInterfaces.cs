// Stand-in for the Google2u runtime (third-party asset): the interfaces that the generated tables and
// rows in src/Google2u implement.
namespace Google2u
{
    /// <summary>A generated table row; a cell is read by its column name.</summary>
    public interface IGoogle2uRow
    {
    }

    /// <summary>A generated table; a row is looked up by its key.</summary>
    public interface IGoogle2uDB
    {
    }
}
