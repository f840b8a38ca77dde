namespace DALBENIA
{
    /// <summary>
    /// Names and texts that BlackImageCorrect and BlackLocation record their results under.
    /// </summary>
    public static class SolorDetect
    {
        public const string strAlgName = "SolorDetect";
        public const string strExecResultFlag = "ExecResult";
        public const string strJudgeResultFlag = "JudgeResult";
        public const string strLocation1Defect = "Location1Defect";
        public const string strPositionFlag = "Position";
        public const string strDataValue = "DataValue";
        public const string strShapdeInfoOK = "ShapeInfoOK";
    }
}
