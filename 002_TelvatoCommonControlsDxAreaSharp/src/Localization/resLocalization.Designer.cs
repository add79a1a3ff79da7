using System.Resources;

namespace Telvato.CommonControls.DxAreaSharp.Localization
{
    /// <summary>
    /// Strongly typed access to the texts in resLocalization.resx.
    /// </summary>
    internal class resLocalization
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Telvato.CommonControls.DxAreaSharp.Localization.resLocalization", typeof(resLocalization).Assembly);
                return resourceMan;
            }
        }

        internal static string AddAreaSummary
        {
            get { return ResourceManager.GetString("AddAreaSummary"); }
        }

        internal static string AddCamera
        {
            get { return ResourceManager.GetString("AddCamera"); }
        }

        internal static string AddCommand
        {
            get { return ResourceManager.GetString("AddCommand"); }
        }

        internal static string AddGroup
        {
            get { return ResourceManager.GetString("AddGroup"); }
        }

        internal static string AddLink
        {
            get { return ResourceManager.GetString("AddLink"); }
        }

        internal static string AddSensor
        {
            get { return ResourceManager.GetString("AddSensor"); }
        }

        internal static string AddText
        {
            get { return ResourceManager.GetString("AddText"); }
        }

        internal static string CameraLinkStatusConnectTimeout
        {
            get { return ResourceManager.GetString("CameraLinkStatusConnectTimeout"); }
        }

        internal static string CameraLinkStatusConnecting
        {
            get { return ResourceManager.GetString("CameraLinkStatusConnecting"); }
        }

        internal static string CameraLinkStatusLinkLoss
        {
            get { return ResourceManager.GetString("CameraLinkStatusLinkLoss"); }
        }

        internal static string CameraLinkStatusOffline
        {
            get { return ResourceManager.GetString("CameraLinkStatusOffline"); }
        }

        internal static string CameraRotation
        {
            get { return ResourceManager.GetString("CameraRotation"); }
        }

        internal static string Confirm
        {
            get { return ResourceManager.GetString("Confirm"); }
        }

        internal static string ConfirmDelete
        {
            get { return ResourceManager.GetString("ConfirmDelete"); }
        }

        internal static string DisableSnap
        {
            get { return ResourceManager.GetString("DisableSnap"); }
        }

        internal static string GeozonePoint
        {
            get { return ResourceManager.GetString("GeozonePoint"); }
        }

        internal static string PasteSelectedObjects_Copy
        {
            get { return ResourceManager.GetString("PasteSelectedObjects_Copy"); }
        }

        internal static string PasteSelectedObjects_Duplicate
        {
            get { return ResourceManager.GetString("PasteSelectedObjects_Duplicate"); }
        }

        internal static string PasteSelectedObjects_Move
        {
            get { return ResourceManager.GetString("PasteSelectedObjects_Move"); }
        }

        internal static string PerimeterClose
        {
            get { return ResourceManager.GetString("PerimeterClose"); }
        }

        internal static string PerimeterContinue
        {
            get { return ResourceManager.GetString("PerimeterContinue"); }
        }

        internal static string PerimeterStart
        {
            get { return ResourceManager.GetString("PerimeterStart"); }
        }

        internal static string SetCoordinateScale_FirstPoint
        {
            get { return ResourceManager.GetString("SetCoordinateScale_FirstPoint"); }
        }

        internal static string SetCoordinateScale_SecondPoint
        {
            get { return ResourceManager.GetString("SetCoordinateScale_SecondPoint"); }
        }

        internal static string SetView_Begin
        {
            get { return ResourceManager.GetString("SetView_Begin"); }
        }

        internal static string SetView_End
        {
            get { return ResourceManager.GetString("SetView_End"); }
        }
    }
}
