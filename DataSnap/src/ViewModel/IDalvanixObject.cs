/*
 * Declares syncing, database load and save (optionally forced), and writing through a
 * DataSnapViewModel.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows;

namespace DataSnap.ViewModel
{
    public interface IDalvanixObject
    {
        void Sync();
        void GetFromDB();
        void SaveToDB(bool Force = false);
        bool Write(DataSnapViewModel logger);
    }
}
