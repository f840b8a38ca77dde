// Stands in for AT_Ai_Data, the serialized wrapper of the AI model file (read with
// BinaryFormatter): aiData holds the ONNX model with 2 extra bytes at each end.
using System;

namespace ATAiData
{
    [Serializable]
    public class AT_Ai_Data
    {
        public byte[] aiData;
    }
}
