/*
 * Exposes a single read-write ShouldMockInEditor flag.
 */
namespace Settings
{
    public interface IEditorMockPrefManager
    {
        bool ShouldMockInEditor { get; set; }
    }
}
