using System;
using System.Reflection;
using System.Runtime.Serialization;

// Binds the save's types to the game's assembly as it is now, so a save written by another build still loads;
// types of other assemblies (the lists) are left to the formatter.
public sealed class VersionDeserializationBinder : SerializationBinder
{
	public override Type BindToType(string assemblyName, string typeName)
	{
		if (string.IsNullOrEmpty(assemblyName) || string.IsNullOrEmpty(typeName))
		{
			return null;
		}
		return Type.GetType(typeName + ", " + Assembly.GetExecutingAssembly().FullName);
	}
}
