/*
 * Callback signature for graph events that carry a GraphEvArgs payload.
 */
namespace CommClassLib.Events
{
    public delegate void GraphEvHandler(object sender, GraphEvArgs e);
}
