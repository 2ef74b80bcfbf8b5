using System;
using System.Windows.Forms;

[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[System.Diagnostics.DebuggerNonUserCode]
internal sealed class Images
{
	private static System.Resources.ResourceManager resourceMan = null;
	private static System.Globalization.CultureInfo resourceCulture = null;

	internal Images()
	{
	}

	internal static System.Resources.ResourceManager GetResourceManager()
	{
		if (object.ReferenceEquals(resourceMan, null))
		{
			System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(StringTable.GetString(-1281909991), typeof(Images).Assembly);
			resourceMan = resourceManager;
		}
		return resourceMan;
	}

	internal static System.Globalization.CultureInfo GetCulture()
	{
		return resourceCulture;
	}

	internal static void SetCulture(System.Globalization.CultureInfo value)
	{
		resourceCulture = value;
	}

	internal static System.Drawing.Bitmap GetBitmapOne()
	{
		return (System.Drawing.Bitmap)Images.GetResourceManager().GetObject(StringTable.GetString(-1281909908), Images.resourceCulture);
	}

	internal static System.Drawing.Bitmap GetBitmapTwo()
	{
		return (System.Drawing.Bitmap)Images.GetResourceManager().GetObject(StringTable.GetString(-1281909890), Images.resourceCulture);
	}

	internal static System.Drawing.Bitmap GetBitmapThree()
	{
		return (System.Drawing.Bitmap)Images.GetResourceManager().GetObject(StringTable.GetString(-1281910473), Images.resourceCulture);
	}

	internal static System.Drawing.Bitmap GetBitmapFour()
	{
		return (System.Drawing.Bitmap)Images.GetResourceManager().GetObject(StringTable.GetString(-1281909937), Images.resourceCulture);
	}

	internal static System.Drawing.Icon GetIconOne()
	{
		return (System.Drawing.Icon)Images.GetResourceManager().GetObject(StringTable.GetString(-1281909936), Images.resourceCulture);
	}

	internal static System.Drawing.Icon GetIconTwo()
	{
		return (System.Drawing.Icon)Images.GetResourceManager().GetObject(StringTable.GetString(-1281910112), Images.resourceCulture);
	}

	internal static System.Drawing.Bitmap GetBitmapFive()
	{
		return (System.Drawing.Bitmap)Images.GetResourceManager().GetObject(StringTable.GetString(-1281910084), Images.resourceCulture);
	}

	internal static System.Drawing.Bitmap GetBitmapSix()
	{
		return (System.Drawing.Bitmap)Images.GetResourceManager().GetObject(StringTable.GetString(-1281910121), Images.resourceCulture);
	}

	internal static System.Drawing.Bitmap GetBitmapSeven()
	{
		return (System.Drawing.Bitmap)Images.GetResourceManager().GetObject(StringTable.GetString(-1281910037), Images.resourceCulture);
	}
}

namespace BrireLix.Spatial.Survey.Controls.Forms
{
    public partial class frmLogin : Form
    {
    	public frmLogin()
        {
            InitializeComponent();
        }

        public string Username
        {
            get { return txtUsername.Text.Trim(); }
            set { txtUsername.Text = value; }
        }

        public string Password
        {
            get { return txtPassword.Text; }
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            if (Username == string.Empty)
            {
                MessageBox.Show("Please specify a username to proceed.");
                txtUsername.Focus();
                return;
            }
            else this.DialogResult = DialogResult.OK;
        }
    }
}
