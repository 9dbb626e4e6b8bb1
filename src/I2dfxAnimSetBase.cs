// Base of the I2dfxAnimSet* settings; each subclass declares its own members.
[System.Serializable]
public class I2dfxAnimSetBase
{
}
