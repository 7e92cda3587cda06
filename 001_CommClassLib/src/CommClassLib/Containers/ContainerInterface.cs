/*
 * Contract for data objects saved to and loaded from a file path.
 */
namespace CommClassLib.Containers
{
    public interface i_DataContainer
    {
        void SaveToFile(string _path);
        void LoadFromFile(string _path);
    }
}
