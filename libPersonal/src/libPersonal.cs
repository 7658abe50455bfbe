/*
 * Adds a smart-card personalisation and certificate section to a host UI, as a plugin built on
 * PlugInPin. Initialize runs the base setup, refuses incompatible cards, records the MSCP flag and
 * builds a top tree node with one child. It adds a toolbar button only on the first successful
 * run. The button and the child node both open a ucPersonal bound to this plugin and the card, and
 * pass it to the host through throwUserControlChanged. updateLanguage retitles the child node and
 * the button, and install or uninstall requests are refused.
 */
using System;
using System.Windows.Forms;
using libInterface;
using libSmartCard;
using libSmartCard.UI;

namespace libPersonal;

[Plugin]
public class libPersonal : PlugInPin
{
    public bool MSCP;

    public override Type getType()
    {
        return typeof(libPersonal);
    }

    /// <summary>
    /// The first four string arguments are keys in the mlPersonal table, built here with German as
    /// its language.
    /// </summary>
    public libPersonal()
        : base("Personalisierung", "pDescription", "pHelpDoc", "pInactive", 105, "Key keeper.png", new mlPersonal(Languages.German))
    {
        needsElevated = false;
    }

    public override bool Initialize(SmartCard s, VersionInformation ver)
    {
        if (!base.Initialize(s, ver))
        {
            return false;
        }

        if (!isCompatible())
        {
            return false;
        }

        // MSCP is true when any of the three ContainsAID calls on v succeeds. It is recomputed on
        // every Initialize call that gets past the compatibility check.
        MSCP = v.ContainsAID("4D534350") || v.ContainsAID("4D5343502056312E31") || v.ContainsAID("D2760000030C01");
        createStandardTopNode();
        addChildNode(myLanguage.get("CertNode"), "Personal", "Card file.png", "");
        // initialized is false only until the first run completes, so repeated Initialize calls
        // add no duplicate toolbar button.
        if (!initialized)
        {
            addTooltip();
        }

        // The assignment sets the flag and yields true as the return value.
        return initialized = true;
    }

    private void addTooltip()
    {
        // The name argument "Zertifikate" is the key updateLanguage later uses to find this button
        // again.
        var item = new ToolStripButton(myLanguage.get("Zertifikate"), null, bZertifikate_Click, "Zertifikate")
        {
            DisplayStyle = ToolStripItemDisplayStyle.ImageAndText,
            TextImageRelation = TextImageRelation.ImageAboveText,
            ImageScaling = ToolStripItemImageScaling.None,
            ImageKey = "Card file.png",
            Padding = new Padding(10, 0, 0, 0)
        };
        myItems.Add(item);
    }

    private void bZertifikate_Click(object sender, EventArgs e)
    {
        var ucPersonal = new ucPersonal(this, myCard);
        ucPersonal.init();
        throwUserControlChanged(this, new UserControlChangedArgs(ucPersonal));
    }

    public override void updateLanguage()
    {
        base.updateLanguage();
        if (myTopNode != null)
        {
            // The first child of the top node gets the CertNode text, the same label Initialize
            // gives the child node.
            TreeNode treeNode = myTopNode.Nodes[0];
            if (treeNode != null)
            {
                treeNode.Text = myLanguage.get("CertNode");
            }
        }

        foreach (ToolStripItem myItem in myItems)
        {
            // Items are matched by Name, not by Text, because the Text changes with the language.
            if (myItem.Name == "Zertifikate")
            {
                myItem.Text = myLanguage.get("Zertifikate");
            }
        }
    }

    public override bool NodeSelected(TreeNode t)
    {
        // Nodes the base class handles are left to it. Only when it declines does this plugin
        // check for its own child node.
        if (base.NodeSelected(t))
        {
            return true;
        }

        if (!isDirectChild(t))
        {
            return false;
        }

        // Unlike the toolbar click, this passes the control to the host before calling init on it.
        var ucPersonal = new ucPersonal(this, myCard);
        throwUserControlChanged(this, new UserControlChangedArgs(ucPersonal));
        ucPersonal.init();
        return true;
    }

    public override bool isCompatible()
    {
        // An IsZCard40 card makes Initialize return false after the base setup.
        if (myCard.IsZCard40)
        {
            return false;
        }

        return true;
    }

    public override bool isInstalled()
    {
        return true;
    }

    /// <summary>
    /// Neither installing nor uninstalling is supported here, while isInstalled always reports
    /// true.
    /// </summary>
    public override bool InstallApp()
    {
        return false;
    }

    public override bool UnInstallApp()
    {
        return false;
    }
}
