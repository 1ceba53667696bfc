/*
 * A pin model that extends PinBase with connection references, counts, flags and four enum
 * classifications of connection, port, signal and potential. Clone builds a copy by duplicating
 * all fields shallowly, then swapping the referenced pins and pin arrays for clones of their own.
 */
using QUADATO.Harness.PlatformCore.FunctionDefinitions.Generated;
using System;
using System.Data;
using System.Linq;

namespace QUADATO.Harness.PlatformCore.FunctionDefinitions.Generated
{
    public class Pin: PinBase{

        public PinBase ConnectionPoint { get; set; }

        public PinBase SymbolConnPoint { get; set; }

        public int TargetCount { get; set; }

        public Pin[] OppositePin { get; set; }

        public Pin[] TargetPins { get; set; }

        public bool isCableConnectionPoint { get; set; }

        public short PlcTrackingOneBased { get; set; }

        public short MaxConnectionCount { get; set; }

        public short JumperBarCount { get; set; }

        public bool AreSameConnectionPointDesignationsAllowed { get; set; }

        public bool IntrinsicSafetyPossible { get; set; }

        public bool IsExtern { get; set; }

        public ConnPointType Type { get; set; }

        /// <summary>
        /// Invalid is -1, outside the 0 to 11 run of the other members, so it cannot collide with a
        /// real type.
        /// </summary>
        public enum ConnPointType: int{
            Neutral		= 0,
            Wireing		= 1,
            Jumper		= 2,
            Direct		= 3,
            FibreOptic		= 4,
            Radio		= 5,
            NonElectrical		= 6,
            Functional		= 7,
            Fluid		= 8,
            Intern		= 9,
            Process		= 10,
            SaddleJumper		= 11,
            Invalid		= -1
        }

        public PortTypes TypeOfPort { get; set; }

        public enum PortTypes: int{
            Neutral		= 0,
            PressureLine		= 1,
            ControlLine		= 2,
            DrainLine		= 3,
            ProcessMedium		= 4,
            HeatingAndCoolingMedium		= 5,
            ReservoirLine		= 6,
            WorkingLine		= 7,
            Invalid		= -1
        }

        public SignalType Signal { get; set; }

        public enum SignalType: int{
            Neutral		= 0,
            Sensor		= 1,
            Actor		= 2,
            ConnectionSupply		= 3,
            DeviceSupply		= 4,
            Source		= 5,
            DigitalInput		= 6,
            DigitalOutput		= 7,
            AnalogInput		= 8,
            AnalogOutput		= 9,
            BusSource		= 10,
            BusIn		= 11,
            BusOut		= 12,
            PressurePort		= 13,
            SuctionPort		= 14,
            BusEnd		= 15,
            Invalid		= -1
        }

        public PotentialType Potential { get; set; }

        public enum PotentialType: int{
            Neutral		= 0,
            L		= 1,
            N		= 2,
            PE		= 3,
            Plus		= 4,
            M		= 5,
            Minus		= 6,
            SH		= 7,
            PEN		= 8,
            Invalid		= -1
        }

        /// <summary>
        /// The result is returned as PinBase but is always a Pin, created by MemberwiseClone on
        /// this instance.
        /// </summary>
        public override PinBase Clone()
        {
            // MemberwiseClone copies references as they are, so without the reassignments below
            // the clone and the original would share the same connection points and pin arrays.
            var clone = this.MemberwiseClone() as Pin;

            // The null-conditional keeps a null member null in the clone instead of throwing.
            clone.ConnectionPoint = this.ConnectionPoint?.Clone();
            clone.SymbolConnPoint = this.SymbolConnPoint?.Clone();
            // Each element is cloned, and the result of its Clone is cast with as, so any result
            // that is not a Pin becomes a null entry.
            clone.OppositePin = this.OppositePin?.Select(p => p.Clone() as Pin).ToArray();
            clone.TargetPins = this.TargetPins?.Select(p => p.Clone() as Pin).ToArray();

            return clone;
        }
    }
}
