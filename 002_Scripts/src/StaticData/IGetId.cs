/*
 * Declares a single read-only integer Id, which card definitions extend.
 */
namespace StaticData
{
    public interface IGetId
    {
        int Id { get; }
    }
}
