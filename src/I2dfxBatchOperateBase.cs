// Base of the I2dfxBatches_* object groups; each subclass declares its own members.
[System.Serializable]
public class I2dfxBatchOperateBase
{
}
