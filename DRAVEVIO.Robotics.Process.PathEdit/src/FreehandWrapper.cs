/*
 * Shows the freehand ribbon group on the RIBBON_TAB_ID_POWER_PAC tab while loaded, and calls the
 * OnApply action at the end of each freehand operation. Load and Unload are guarded by _loaded, so
 * repeated calls do nothing. Load adds the home tab's freehand group to that tab and subscribes to
 * the static GraphicPicker.AfterFreehand event. Unload unsubscribes, sets the picker back to no
 * freehand mode and removes the group from the tab. Picker state is read from the first document
 * window whose control is a GraphicControl.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public class FreehandWrapper
    {
        private bool _loaded;

        public Action OnApply { get; set; }

        public FreehandWrapper()
        {
            _loaded = false;
        }

        public bool IsActive
        {
            get
            {
                // Returns false when no document window holds a graphic control; both selection
                // mode and mark mode count as active.
                GraphicControl gControl = SearchDocumentGraphicContorl();
                if (gControl != null)
                    return gControl.Picker.FreehandMode == FreehandMode.FreehandSelection ||
                        gControl.Picker.FreehandMode == FreehandMode.FreehandMark;
                return false;
            }
        }

        public RibbonGroup FreehandRibbonGroup
        {
            get
            {
                return UIEnvironment.RibbonTabs[PathEdit.RIBBON_TAB_ID_HOME].Groups[PathEdit.RIBBON_GROUP_ID_FREEHAND];
            }
        }

        public int RefCoordSysIndex
        {
            get
            {
                // The first control of the freehand group on the home tab is cast to a combo box;
                // any other control type there throws InvalidCastException.
                CommandBarComboBox cb = (CommandBarComboBox)FreehandRibbonGroup.Controls[0];
                return cb.SelectedIndex;
            }
        }

        public void Load()
        {
            if (!_loaded)
            {
                _loaded = true;
                ShowFreehand();
                // Subscribing only on the first Load keeps OnApply from running twice for one
                // freehand operation.
                GraphicPicker.AfterFreehand += GraphicPicker_AfterFreehand;
            }
        }
        
        public void Unload()
        {
            if (_loaded)
            {
                GraphicPicker.AfterFreehand -= GraphicPicker_AfterFreehand;
                RibbonGroup group = FreehandRibbonGroup;
                for (int i = 1; i <= 2; i++)
                {
                    CommandBarButton cbb = group.Controls[i] as CommandBarButton;
                }
                DisablePicker();
                HideFreehand();
                _loaded = false;
            }
        }

        public void DisablePicker()
        {
            GraphicControl gControl = SearchDocumentGraphicContorl();
            if (gControl != null)
                gControl.Picker.FreehandMode = FreehandMode.None;
        }

        void GraphicPicker_AfterFreehand(object sender, AfterFreehandEventArgs e)
        {
            if (OnApply != null)
                OnApply();
        }

        GraphicControl SearchDocumentGraphicContorl()
        {
            foreach (Window w in UIEnvironment.Windows)
            {
                if (w is DocumentWindow &&
                    w.Control is GraphicControl)
                {
                    return (GraphicControl)w.Control;
                }
            }
            return null;
        }

        void ShowFreehand()
        {
            RibbonTab tab = UIEnvironment.RibbonTabs[PathEdit.RIBBON_TAB_ID_POWER_PAC];
            // The group is added only if the tab does not already have it, and the combo box is
            // set to index 1 each time it is added.
            if (tab.Groups[PathEdit.RIBBON_GROUP_ID_FREEHAND] == null)
            {
                RibbonGroup group = UIEnvironment.RibbonTabs[PathEdit.RIBBON_TAB_ID_HOME].Groups[PathEdit.RIBBON_GROUP_ID_FREEHAND];
                CommandBarComboBox cb = (CommandBarComboBox)group.Controls[0];
                cb.SelectedIndex = 1;
                tab.Groups.Add(group);
            }
        }

        void HideFreehand()
        {
            RibbonTab tab = UIEnvironment.RibbonTabs[PathEdit.RIBBON_TAB_ID_POWER_PAC];
            RibbonGroup group = tab.Groups[PathEdit.RIBBON_GROUP_ID_FREEHAND];
            if (group != null)
                tab.Groups.Remove(group);
        }
    }
}
