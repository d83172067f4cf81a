namespace PrideRia.Core.Helpers
{
    public interface IOpenFile
    {
        //returns true if no errors occured, else false if an exception is thrown
        bool SystemOpen(string filePath, string prompt);
    }
}
