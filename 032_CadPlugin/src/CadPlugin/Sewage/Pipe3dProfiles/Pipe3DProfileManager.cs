/*
 * Chooses the shared profile-creator instance that draws a pipe cross-section. The two ISYBAU
 * overloads first translate an S104 or G205 code into the internal PipeProfile through
 * PipeProfileIsybauConverter. All paths then meet in the PipeProfile overload. Codes the converter
 * can't map become PipeProfile.Other, and Other, like any value the switch does not list, gets the
 * circle creator.
 */
using CadPlugin.Common;
using CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators;

using Isybau2015.Isybau2015.ReferenceTableEnums;

namespace CadPlugin.Sewage.Pipe3dProfiles
{
    public class Pipe3dProfileManager
    {
        public static IPipeProfileCreator GetProfile(S104_Profiltyp p)
        {
            // Example: S104 Eiprofil converts to PipeProfile.Egg, and the switch below returns
            // PipeProfileEgg.Instance.
            PipeProfile pr = PipeProfileIsybauConverter.FromS104(p);
            return GetProfile(pr);
        }

        public static IPipeProfileCreator GetProfile(G205_Profilart p)
        {
            PipeProfile pr = PipeProfileIsybauConverter.FromG205(p);
            return GetProfile(pr);
        }

        public static IPipeProfileCreator GetProfile(PipeProfile pr)
        {
            // Circle is preset, so a shape with no case of its own still gets circular geometry;
            // e.g. S104 oval maps to Other and is drawn as a circle.
            IPipeProfileCreator r = PipeProfileCircle.Instance;

            switch (pr)
            {
                // Other keeps the circle preset from above rather than choosing a creator of its
                // own.
                case (PipeProfile.Other):
                    {
                        break;
                    }

                case (PipeProfile.Circle):
                    {
                        r = PipeProfileCircle.Instance;
                        break;
                    }

                case (PipeProfile.Egg):
                    {
                        r = PipeProfileEgg.Instance;
                        break;
                    }

                case (PipeProfile.Mouth):
                    {
                        r = PipeProfileMouth.Instance;
                        break;
                    }

                case (PipeProfile.RectangleClosed):
                    {
                        r = PipeProfileRectangleClosed.Instance;
                        break;
                    }

                case (PipeProfile.Ring):
                    {
                        r = PipeProfileRing.Instance;
                        break;
                    }

                case (PipeProfile.RectangleOpen):
                    {
                        r = PipeProfileRectangleOpen.Instance;
                        break;
                    }

                case (PipeProfile.EggUnequal):
                    {
                        r = PipeProfileEggUnequal.Instance;
                        break;
                    }

                case (PipeProfile.MouthUnequal):
                    {
                        r = PipeProfileMouthUnequal.Instance;
                        break;
                    }

                case (PipeProfile.Trapez):
                    {
                        r = PipeProfileTrapez.Instance;
                        break;
                    }

                case (PipeProfile.TrapezDouble):
                    {
                        r = PipeProfileTrapezDouble.Instance;
                        break;
                    }

                case (PipeProfile.RectangleArc):
                    {
                        r = PipeProfileRectangleArc.Instance;
                        break;
                    }
            }
            return r;
        }

    }
}
