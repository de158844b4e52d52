using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.IO;

namespace LanraZo.Web
{
    /// <summary>
    /// Design surface view of TrHyperLink.
    /// </summary>
    public class TrHyperLinkDesigner : ControlDesigner 
    {
        public override string GetDesignTimeHtml()
        {
            TrHyperLink ctrl = (TrHyperLink) Component;
        
            StringWriter sw = new StringWriter();
            HtmlTextWriter hw = new HtmlTextWriter(sw);

            // With no text, the ID in brackets stands in, so the control can be seen and selected.
            // Otherwise the control renders exactly as at run time.
            if ((ctrl.Text == null) || (ctrl.Text.Length == 0)) 
                hw.Write("[" + ctrl.ID + "]");
            else
                ctrl.RenderControl(hw);

            return sw.ToString();
        }
    }
}
