/*
 * Contract for writing a model to a BinaryWriter and reading it back.
 */
namespace PETWpf.Models
{
    public interface IModelSerialize
    {
        void Save(System.IO.BinaryWriter bw);
        void Load(System.IO.BinaryReader br);
    }
}
