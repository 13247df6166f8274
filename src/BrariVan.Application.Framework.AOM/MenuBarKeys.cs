using System;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Pairs each menu key with a numeric id. Keys are dotted paths from the top menu:
    /// "View.Toolbars.Customize" sits under "View.Toolbars", which sits under "View". The top menus
    /// File through Help use ids 513 to 518 in that order, and Window uses 695. SupportWizard,
    /// SupportCenter and SessionInfo are grouped with Help, but their keys carry no "Help." prefix.
    /// These are const fields, so their values are compiled into every caller; changing one needs
    /// all using assemblies rebuilt.
    /// </summary>
    public static class MenuBarKeys
    {
        #region File

        /// <summary>
        /// Action element key.
        /// </summary>
        public const String FileMenu = "File";

        /// <summary>
        /// Action element id.
        /// </summary>
        public const Int32 FileMenuId = 513;

        /// <summary>
        /// Action element key.
        /// </summary>
        public const String FileNew = "File.New";

        /// <summary>
        /// Action element id.
        /// </summary>
        public const Int32 FileNewId = 520;

        /// <summary>
        /// Action element key.
        /// </summary>
        public const String FileExit = "File.Exit";

        /// <summary>
        /// Action element id.
        /// </summary>
        public const Int32 FileExitId = 524;

        /// <summary>
        /// Action element key.
        /// </summary>
        public const String FileLogOut = "File.LogOut";

        /// <summary>
        /// Action element id.
        /// </summary>
        public const Int32 FileLogOutId = 8893;

        #endregion

        #region Edit

        /// <summary>
        /// Action element key.
        /// </summary>
        public const String EditMenu = "Edit";

        /// <summary>
        /// Action element id.
        /// </summary>
        public const Int32 EditMenuId = 514;

        #endregion

        #region View

        /// <summary>
        /// Action element key.
        /// </summary>
        public const String ViewMenu = "View";

        /// <summary>
        /// Action element id.
        /// </summary>
        public const Int32 ViewMenuId = 515;

        /// <summary>
        /// Action element key.
        /// </summary>
        public const String ViewToolbars = "View.Toolbars";

        /// <summary>
        /// Action element id.
        /// </summary>
        public const Int32 ViewToolbarsId = 534;

        /// <summary>
        /// Action element key.
        /// </summary>
        public const String ViewToolbarsCustomize = "View.Toolbars.Customize";

        /// <summary>
        /// Action element id.
        /// </summary>
        public const Int32 ViewToolbarsCustomizeId = 538;

        #endregion

        #region Go

        /// <summary>
        /// Action element key.
        /// </summary>
        public const String GoMenu = "Go";

        /// <summary>
        /// Action element id.
        /// </summary>
        public const Int32 GoMenuId = 516;

        #endregion

        #region Tools

        /// <summary>
        /// Action element key.
        /// </summary>
        public const String ToolsMenu = "Tools";

        /// <summary>
        /// Action element id.
        /// </summary>
        public const Int32 ToolsMenuId = 517;

        #endregion

        #region Help

        /// <summary>
        /// Action element key.
        /// </summary>
        public const String HelpMenu = "Help";

        /// <summary>
        /// Action element id.
        /// </summary>
        public const Int32 HelpMenuId = 518;

        /// <summary>
        /// Action element key.
        /// </summary>
        public const String HelpBrariVan = "Help.BrariVan";

        /// <summary>
        /// Action element id.
        /// </summary>
        public const Int32 HelpBrariVanId = 547;

        /// <summary>
        /// Action element key.
        /// </summary>
        public const String SupportWizardMenu = "SupportWizard";

        /// <summary>
        /// Action element id.
        /// </summary>
        public const Int32 SupportWizardMenuId = 7251;

        /// <summary>
        /// Action element key.
        /// </summary>
        public const String SupportCenterMenu = "SupportCenter";

        /// <summary>
        /// Action element id.
        /// </summary>
        public const Int32 SupportCenterMenuId = 7252;

        /// <summary>
        /// Action element key.
        /// </summary>
        public const String SessionInfoMenu = "SessionInfo";

        /// <summary>
        /// Action element id.
        /// </summary>
        public const Int32 SessionInfoMenuId = 4965;

        /// <summary>
        /// Action element key.
        /// </summary>
        public const String HelpAbout = "Help.About";

        /// <summary>
        /// Action element id.
        /// </summary>
        public const Int32 HelpAboutId = 548;

        #endregion

        #region Window

        /// <summary>
        /// Action element key.
        /// </summary>
        public const String WindowMenu = "Window";

        /// <summary>
        /// Action element id.
        /// </summary>
        public const Int32 WindowMenuId = 695;

        /// <summary>
        /// Action element key.
        /// </summary>
        public const String WindowNew = "Window.New";

        /// <summary>
        /// Action element id.
        /// </summary>
        public const Int32 WindowNewId = 696;

        #endregion
    }
}
