/*
 * Read returns the file's text, or prints the message and returns an empty string when the file is
 * missing; other exceptions are rethrown.
 */
using System;
using System.IO;

public class FileReader
{
    public string Read(string path)
    {
        StreamReader reader = null;
        try
        {
            reader = new StreamReader(path);
            return reader.ReadToEnd();
        }
        catch (FileNotFoundException ex)
        {
            Console.WriteLine(ex.Message);
            return "";
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            // reader is still null if the constructor threw, so ?. guards the close.
            reader?.Close();
        }
    }
}
