// The model the plug-in loads (AtvisionAiClass): YOLOv5 P5 on 672x672 tiles, one row per anchor and grid
// cell (strides 8, 16, 32: 3 x (84² + 42² + 21²) = 27783 rows of 9), labels LI, BREAK, FRAGMENT, AN.
// The scorer takes the row count from the output it gets, [1, N, Dimensions].
using System.Collections.Generic;
using System.Drawing;

namespace ATvision_AI.Models
{
    public class YoloCocoP5Model : YoloModel
    {
        public override int Width => 672;
        public override int Height => 672;
        public override float Confidence => 0.20f;
        public override float MulConfidence => 0.25f;
        public override float Overlap => 0.45f;
        public override List<YoloLabel> Labels { get; } = new List<YoloLabel>
        {
            new YoloLabel { Name = "LI", Color = Color.Red },
            new YoloLabel { Name = "BREAK", Color = Color.Yellow },
            new YoloLabel { Name = "FRAGMENT", Color = Color.Magenta },
            new YoloLabel { Name = "AN", Color = Color.Cyan },
        };
    }
}
