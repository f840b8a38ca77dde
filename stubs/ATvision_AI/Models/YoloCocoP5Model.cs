// Stands in for ATvision_AI's model description of the wafer defect model: its classes LI
// (crack), BREAK, FRAGMENT and AN (dirt), in the model's class order.
using System.Collections.Generic;
using System.Drawing;

namespace ATvision_AI.Models
{
    public class YoloCocoP5Model : YoloModel
    {
        public override List<YoloLabel> Labels { get; } = new List<YoloLabel>
        {
            new YoloLabel { Id = 0, Name = "LI", Color = Color.Red },
            new YoloLabel { Id = 1, Name = "BREAK", Color = Color.Orange },
            new YoloLabel { Id = 2, Name = "FRAGMENT", Color = Color.Magenta },
            new YoloLabel { Id = 3, Name = "AN", Color = Color.Yellow },
        };
    }
}
