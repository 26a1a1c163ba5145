/*
 * Seven language choices, numbered from English as zero in declaration order.
 */
namespace PETWpf.Models.Enumerations
{
    public enum LANGUAGE
    {
        English,
        Japanese,
        French,
        Germany,
        Spanish,
        Italian,
        Chinese
    }
}
