/*
 * Lets the user enter one name attribute value beside its caption, with an icon showing whether
 * the entry is acceptable. setData stores the OID and mandatory flag, sets tooltips and the
 * default text, then starts listening for text changes; each change refreshes the icons and raises
 * ValueChanged. A non-empty value is exported either as an ASN.1 set holding an OID and IA5String
 * pair or as caption=value text.
 */
using System;
using System.Windows.Forms;
using libASN1std;

namespace libPersonal
{
    public partial class ucNameAttribute : UserControl
    {
        Boolean mandatory;
        String oid;

        public event EventHandler ValueChanged;
        protected virtual void OnValueChanged( EventArgs e )
        {
            EventHandler handler = ValueChanged;
            if( handler != null )
            {
                handler( this, e );
            }
        }

        public ucNameAttribute()
        {
            InitializeComponent();
        }

        public void setData( String sCaption, String sName, String sOID, String sDefaultValue, Boolean bMandatory )
        {
            lCaption.Text = sCaption;
            mandatory = bMandatory;
            oid = sOID;

            // The tooltip is registered with components, created here if still null, so Dispose
            // releases it together with the control.
            ToolTip myTip = new ToolTip( components ?? ( components = new System.ComponentModel.Container() ) );
            myTip.ToolTipIcon = ToolTipIcon.Info;
            myTip.IsBalloon = true;
            myTip.ShowAlways = true;
            myTip.ToolTipTitle = sCaption;
            myTip.SetToolTip( lCaption, "oid: " + sOID + " ; " + sName );
            myTip.SetToolTip( tbValue, "oid: " + sOID + " ; " + sName );
            tbValue.Text = sDefaultValue;
            // Icons are set for the default text before the handler is attached, so loading the
            // default raises no ValueChanged.
            updateImages();
            tbValue.TextChanged += new EventHandler( tbValue_TextChanged );
        }

        private void updateImages()
        {
            // Both icons sit at the same spot, and exactly one of them is visible at a time.
            pbOK.Visible = isValid;
            pbWarning.Visible = !pbOK.Visible;
        }

        void tbValue_TextChanged( object sender, EventArgs e )
        {
            updateImages();
            if( ValueChanged != null )
            {
                ValueChanged( this, null );
            }
        }

        public libASN1std.asn1 asASN1
        {
            get
            {
                if( tbValue.Text.Length > 0 )
                {
                    return new asn1Set( new asn1Sequence( new asn1[] { new asn1ObjectIdentifier( oid ), new asn1IA5String( tbValue.Text ) } ) );
                }
                return null;
            }
        }
        public String asString
        {
            get
            {
                if( tbValue.Text.Length > 0 )
                {
                    return lCaption.Text + "=" + tbValue.Text;
                }
                return "";
            }

        }
        /// <summary>
        /// An optional field is always valid; a mandatory one needs at least one character, so
        /// whitespace alone also passes.
        /// </summary>
        public Boolean isValid
        {
            get
            {
                return ( !mandatory || ( tbValue.Text.Length > 0 ) );
            }
        }
    }
}
