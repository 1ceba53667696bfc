/*
 * Holds the position, direction and index shared by generated pins, with a shallow copy used when
 * function definitions are cloned.
 */
namespace QUADATO.Harness.PlatformCore.FunctionDefinitions.Generated
{
    public class PinBase
    {
        public PointD Location { get; set; }
        public Directions Direction { get; set; }
        public int Index { get; set; }

        public virtual PinBase Clone()
        {
            // MemberwiseClone copies every field as it is, so any reference-typed field stays
            // shared with the source.
            return MemberwiseClone() as PinBase;
        }

        /// <summary>
        /// Each direction is a separate bit (1, 2, 4, 8), with 0 for undefined.
        /// </summary>
        public enum Directions
        {
            Undefined = 0,
            Up = 1,
            Right = 2,
            Down = 4,
            Left = 8,
        }
    }
}
