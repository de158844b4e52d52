using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace LanraZo.Web
{
    /// <summary>
    /// Inheriting from the ImageButton class, this control 
    /// provides an image button with rollover capabilities.
    /// </summary>
    /// 
    [System.Web.UI.ToolboxData("<{0}:RolloverImageButton runat=server></{0}:RolloverImageButton>"), DefaultProperty("Text")]
    public class RolloverImageButton : ImageButton
    {
        /// <summary>
        /// Property to get/set Rollover Image Url
        /// </summary>
        /// 
        [Category("Appearance"), DefaultValue(""), Localizable(true), Bindable(true), Description("Image to use when the mouse is on the button.")]
        public string RolloverImageUrl
        {
            get
            {
                // An unset value reads as an empty string, not null.
                if (ViewState["RolloverImageUrl"] == null)
                {
                    return string.Empty;
                }
                else
                {
                    return ViewState["RolloverImageUrl"].ToString();
                }
            }
            set
            {
                ViewState["RolloverImageUrl"] = value;
            }
        }

        /// <summary>
        /// Property to get/set Disabled Image Url
        /// </summary>
        /// 
        [Category("Appearance"), DefaultValue(""), Localizable(true), Bindable(true), Description("Image to use when the button is disabled.")]
        public string DisabledImageUrl
        {
            get
            {
                // An unset value reads as an empty string, not null.
                if (ViewState["DisabledImageUrl"] == null)
                {
                    return string.Empty;
                }
                else
                {
                    return ViewState["DisabledImageUrl"].ToString();
                }
            }
            set
            {
                ViewState["DisabledImageUrl"] = value;
            }
        }
        /// <summary>
        /// Override the default text writing behavior
        /// by writing the images for javascript rollovers
        /// and their locations.
        /// If the control is disabled, the disabled image
        /// URL is swapped in.
        /// </summary>  		
        protected override void AddAttributesToRender(System.Web.UI.HtmlTextWriter writer)
        {
            #region writeJavascript
            // The rollover handlers are written before the base attributes so they are part of the
            // rendered tag.
            // A disabled button, or one without a rollover image, keeps its image.
            if (Enabled && this.RolloverImageUrl.Length > 0)
            {
                writer.AddAttribute("onmouseover", "this.src='" + ResolveClientUrl(this.RolloverImageUrl) + "'");
                writer.AddAttribute("onmouseout", "this.src='" + ResolveClientUrl(this.ImageUrl) + "'");
            }
            #endregion
            #region swapDisabledImage
            // ImageUrl is swapped to the disabled image only while the base writes src. It is then
            // restored so the stored value stays the normal image on later requests.
            string imageUrl = null;
            
            if (Enabled == false)
            {
                imageUrl = this.ImageUrl;
                this.ImageUrl = this.DisabledImageUrl;
            }

            base.AddAttributesToRender(writer);

            if (Enabled == false)
            {
                this.ImageUrl = imageUrl;
            }

            #endregion
        }
    }
}
