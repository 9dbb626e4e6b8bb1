using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public class EasySerializer
{
    /// <summary>
    /// Tries to serialize and store the object to a file.
    /// </summary>
    /// <param name="serializableObject">Serializable object.</param>
    /// <param name="filePath">File path.</param>
    public static void SerializeObjectToFile(object serializableObject, string filePath)
    {
        SetEnvironmentVariables();

        Stream stream = File.Open(filePath, System.IO.FileMode.Create);
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        binaryFormatter.Binder = new VersionDeserializationBinder();
        try
        {
            binaryFormatter.Serialize(stream, serializableObject);
        }
        finally
        {
            stream.Close();
        }
    }

    /// <summary>
    /// Tries reading and deserializing an object from a file.
    /// </summary>
    /// <returns>The object from file.</returns>
    /// <param name="filePath">File path.</param>
    public static object DeserializeObjectFromFile(string filePath)
    {
        if (!File.Exists(filePath))
        {
            return null;
        }

        SetEnvironmentVariables();

        Stream stream = null;
        try
        {
            stream = File.Open(filePath, System.IO.FileMode.Open);
        }
        catch (System.IO.FileNotFoundException)
        {
            return null;
        }

        BinaryFormatter binaryFormatter = new BinaryFormatter();
        binaryFormatter.Binder = new VersionDeserializationBinder();
        object serializedObject;
        try
        {
            serializedObject = binaryFormatter.Deserialize(stream);
        }
        finally
        {
            stream.Close();
        }

        return serializedObject;
    }

    private static void SetEnvironmentVariables()
    {
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
    }
}
