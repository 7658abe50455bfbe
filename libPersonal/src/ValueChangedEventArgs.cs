/*
 * Empty EventArgs subclass that carries no data beyond the event itself.
 */
using System;

namespace libPersonal;

public class ValueChangedEventArgs : EventArgs
{
    public ValueChangedEventArgs()
    {
    }
}
