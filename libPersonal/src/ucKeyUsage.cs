/*
 * Shows a titled checklist of key usage or extended key usage attributes and turns the user's
 * choice into an ASN.1 value. setData must run first: it copies the array into myUsages and lists
 * only the attributes marked Displayed, prechecked from their Selected flag. The getSelected
 * methods merge the checked list entries with hidden attributes already marked Selected. asASN1
 * picks the encoding from the runtime element type of the stored array.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace libPersonal
{
    public partial class ucKeyUsage : UserControl
    {
        /// <summary>
        /// Copy of the array given to setData; it also holds hidden attributes that never appear in
        /// the list, and its runtime array type decides the encoding in asASN1.
        /// </summary>
        Object[] myUsages;

        public event EventHandler ValueChanged;
        protected virtual void OnValueChanged( EventArgs e )
        {
            EventHandler handler = ValueChanged;
            if( handler != null )
            {
                handler( this, e );
            }
        }

        public ucKeyUsage()
        {
            InitializeComponent();
        }

        public void setTitle( string title )
        {
            gpTitle.Text = title;
        }

        /// <summary>
        /// Clears and refills the list on every call, so a second call replaces the earlier
        /// entries. Clone keeps the array's runtime element type, which asASN1 tests.
        /// </summary>
        public void setData( Object[] usages )
        {
            myUsages = (Object[])usages.Clone();
            clbKeyUsage.Items.Clear();
            // The list takes each entry's text from a member named caption.
            clbKeyUsage.DisplayMember = "caption";

            foreach( Object o in myUsages )
            {
                // Only Displayed attributes become entries, checked when already Selected; hidden
                // ones stay only in myUsages, and objects of other types are skipped.
                Boolean check = false;
                if( o is libASN1std.KeyUsageAttribute )
                {
                    if( ((libASN1std.KeyUsageAttribute)o).Displayed )
                    {
                        check = ((libASN1std.KeyUsageAttribute)o).Selected;
                        clbKeyUsage.Items.Add( o, check );
                    }
                }
                if( o is libASN1std.ExtendedKeyUsageAttribute )
                {
                    if( ((libASN1std.ExtendedKeyUsageAttribute)o).Displayed )
                    {
                        check = ((libASN1std.ExtendedKeyUsageAttribute)o).Selected;
                        clbKeyUsage.Items.Add( o, check );
                    }
                }
            }
        }

        /// <summary>
        /// No rule limits the choice, so this always reports true.
        /// </summary>
        public Boolean isValid
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Checked entries come first, followed by hidden attributes that were Selected, so preset
        /// hidden usages are kept although the user cannot see or uncheck them.
        /// </summary>
        public libASN1std.KeyUsageAttribute[] getSelectedKeyUsage()
        {
            List<libASN1std.KeyUsageAttribute> temp = new List<libASN1std.KeyUsageAttribute>();

            foreach( libASN1std.KeyUsageAttribute keyUsage in clbKeyUsage.CheckedItems )
            {
                temp.Add( keyUsage );
            }

            foreach( Object o in myUsages )
            {
                if( o is libASN1std.KeyUsageAttribute &&
                    !((libASN1std.KeyUsageAttribute)o).Displayed &&
                    ((libASN1std.KeyUsageAttribute)o).Selected )
                {
                    temp.Add( (libASN1std.KeyUsageAttribute)o );
                }
            }

            return temp.ToArray();
        }

        /// <summary>
        /// Same merge as getSelectedKeyUsage, for extended key usage attributes.
        /// </summary>
        public libASN1std.ExtendedKeyUsageAttribute[] getSelectedExtended()
        {
            List<libASN1std.ExtendedKeyUsageAttribute> temp = new List<libASN1std.ExtendedKeyUsageAttribute>();

            foreach( libASN1std.ExtendedKeyUsageAttribute keyUsage in clbKeyUsage.CheckedItems )
            {
                temp.Add( keyUsage );
            }

            foreach( Object o in myUsages )
            {
                if( o is libASN1std.ExtendedKeyUsageAttribute &&
                    !((libASN1std.ExtendedKeyUsageAttribute)o).Displayed &&
                    ((libASN1std.ExtendedKeyUsageAttribute)o).Selected )
                {
                    temp.Add( (libASN1std.ExtendedKeyUsageAttribute)o );
                }
            }

            return temp.ToArray();
        }

        /// <summary>
        /// Returns null when the stored array is empty, when nothing is selected, or when its
        /// element type is neither attribute type; each selected extended usage adds its own ASN.1
        /// object to one sequence.
        /// </summary>
        public libASN1std.asn1 asASN1
        {
            get
            {
                if( myUsages.Length > 0 )
                {
                    if( myUsages is libASN1std.ExtendedKeyUsageAttribute[] )
                    {
                        libASN1std.ExtendedKeyUsageAttribute[] keyUsages = getSelectedExtended();
                        List<libASN1std.asn1> temp = new List<libASN1std.asn1>();
                        if( keyUsages.Length > 0 )
                        {
                            foreach( libASN1std.ExtendedKeyUsageAttribute keyUsage in keyUsages )
                            {
                                temp.Add( keyUsage.asASN1 );
                            }
                        }

                        if( temp.Count > 0 )
                        {
                            return libASN1std.asn1.createExtendedKeyUsageSequence( temp.ToArray() );
                        }
                    }

                    if( myUsages is libASN1std.KeyUsageAttribute[] )
                    {
                        libASN1std.KeyUsageAttribute[] keyUsages = getSelectedKeyUsage();
                        if( keyUsages.Length > 0 )
                        {
                            // max becomes the highest selected bit number and sets the array
                            // length; selected bits 0 and 5 give max 5, six entries, with only
                            // indices 0 and 5 true.
                            int max = 0;
                            bool[] values;
                            foreach( libASN1std.KeyUsageAttribute keyUsage in keyUsages )
                            {
                                max = max < keyUsage.Bit ? keyUsage.Bit : max;
                            }
                            /* alle Bits auf false */
                            values = new bool[max + 1];
                            for( int i = 0; i < values.Length; i++ )
                            {
                                values[i] = false;
                            }
                            foreach( libASN1std.KeyUsageAttribute keyUsage in keyUsages )
                            {
                                values[keyUsage.Bit] = true;
                            }
                            return libASN1std.asn1.createKeyUsageSequence( values );
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Raised on a selection change in the list, with null event arguments.
        /// </summary>
        private void clbKeyUsage_SelectedValueChanged( object sender, EventArgs e )
        {
            if( ValueChanged != null )
            {
                ValueChanged( this, null );
            }
        }
    }
}
