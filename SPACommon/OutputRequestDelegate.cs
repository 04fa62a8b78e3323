/*
 * Signature for output requests, passing the renderer and its event arguments.
 */
namespace SPACommon {
    public delegate void OutputRequestDelegate(IOutputRenderer renderer, SPACommon.Objects.RendererEventArgs e);
}
