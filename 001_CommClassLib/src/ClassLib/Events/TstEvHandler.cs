/*
 * Declares the callback signature for events that carry a TstEvArgs payload.
 */
using System;

namespace ClassLib.Events
{
    public delegate void TstEventHandler(Object sender, TstEvArgs e);
}
