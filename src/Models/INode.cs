/*
 * Internal contract for tree items that expose an editable display name.
 */
namespace PETWpf.Models
{
    interface INode
    {
        string DisplayName { get; set; }
    }
}
