/*
 * Holds two small data records: AcqImageInfo pairs an image object with an ID string stamped from
 * the current time at construction, and resueltData pairs a name with an integer id through public
 * read-write properties.
 */
using ClassBase;
using HalconDotNet;
using System;
using System.Windows;
using System.Windows.Forms;
using ATvision_AI;
using static StringTable.StringTable;
using System.Runtime.CompilerServices;

namespace DALBENIA
{
    internal class AcqImageInfo
    {
        HObject ho_Image;
        public HObject Ho_Image
        {
            get { return ho_Image; }
            private set { ho_Image = value; }
        }
        string waferId;
        public string WaferId
        {
            get { return waferId; }
            private set { waferId = value; }
        }



        public AcqImageInfo(HObject ho_Image)
        {
            Ho_Image = ho_Image;
            // The ID is the local time formatted with the pattern that string-table entry 11220
            // returns; its private setter is called only here, so the ID stays fixed after
            // construction.
            WaferId = System.DateTime.Now.ToString(Get(11220));
        }
    }

    public class resueltData
    {
        string detectName;

        public string DetectName
        {
            get
            {
                return detectName;
            }
            set
            {
                detectName = value;
            }

        }
        int idNo;

        public int id
        {
            get
            {
                return idNo;
            }
            set
            {
                idNo = value;
            }

        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        public resueltData(string DetectName, int id)
        {
            this.DetectName = DetectName;
            this.id = id;

        }
    }
}
