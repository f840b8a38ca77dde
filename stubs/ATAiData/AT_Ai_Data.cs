// Stands in for the maker's ATAiData library: the model file is this object written by BinaryFormatter;
// aiData holds the ONNX model with 2 padding bytes at each end (read by AtvisionAiClass).
using System;

namespace ATAiData
{
    [Serializable]
    public class AT_Ai_Data
    {
        public byte[] aiData;
    }
}
