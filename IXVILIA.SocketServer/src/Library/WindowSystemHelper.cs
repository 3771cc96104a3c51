/*
 * Makes sure the current Windows user can create a folder or append to a file, and grants that
 * user full control when the first attempt fails. _checkAccessFileFolder tries the operation, and
 * on any exception calls SetAcl and tries once more. SetAcl writes two allow rules for the current
 * user's SID and then resets attributes, walking all files through setAttributes when the path is
 * a folder. A second failure is shown in an error box and returned as false.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
namespace IXVILIA.SocketServer.Library
{
    public class WindowSystemHelper
    {
        /// <summary>
        ///相关带高权限的PATH
        /// </summary>
        /// <param name="destinationDirectory">路径/文件</param>
        /// <param name="isFolder">是否是文件夹</param>
        public static bool _checkAccessFileFolder(string destinationDirectory, bool isFolder)
        {
            try
            {
                if (isFolder)
                {
                    Directory.CreateDirectory(destinationDirectory);
                    return true;
                }
                else
                {
                    // Opening in append mode creates a missing file and leaves an existing one
                    // unchanged. The writer is disposed at once, so this only checks write access.
                    StreamWriter writer = new StreamWriter(destinationDirectory, true);
                    writer.Dispose();
                    return true;
                }
            }
            catch (Exception e01)
            {
                try
                {
                    if (isFolder)
                    {
                        // The return value of SetAcl is ignored, so the retry runs even when no
                        // rule was written. If the retry throws too, the error box below is shown.
                        SetAcl(destinationDirectory, isFolder);
                        Directory.CreateDirectory(destinationDirectory);
                        return true;
                    }
                    else
                    {
                        SetAcl(destinationDirectory, isFolder);
                        StreamWriter writer = new StreamWriter(destinationDirectory, true);
                        writer.Dispose();
                        return true;
                    }
                }
                catch (Exception e02)
                {
                    // Joining the exception into the string calls its ToString, so the box shows
                    // the type, the message and the stack trace.
                    Publib._showError("Lỗi :" + e02, "Thông báo lỗi");
                    return false;
                }
            }
        }

        /// <summary>
        ///相关带高权限的PATH
        /// </summary>
        /// <param name="destinationDirectory">路径/文件</param>
        /// <param name="isFolder">是否是文件夹</param>
        public static bool SetAcl(string destinationDirectory, bool isFolder)
        {
            FileSystemRights Rights = new FileSystemRights();
            Rights = FileSystemRights.FullControl;
            // Both rules are bound to the SID of the Windows identity the process runs as.
            SecurityIdentifier sid = WindowsIdentity.GetCurrent().User;
            // With no inheritance flags, this first rule covers the path itself only.
            FileSystemAccessRule fileSystemAccessRule = new FileSystemAccessRule(sid, Rights, InheritanceFlags.None, PropagationFlags.NoPropagateInherit, AccessControlType.Allow);
            DirectoryInfo info = new DirectoryInfo(destinationDirectory);
            DirectorySecurity directorySecurity = info.GetAccessControl(AccessControlSections.Access);
            bool isModified = false;
            // Set replaces the user's existing allow rules on this object with this one. If
            // nothing changed, the method returns before anything is saved.
            directorySecurity.ModifyAccessRule(AccessControlModification.Set, fileSystemAccessRule, out isModified);
            if (!isModified) return false;
            InheritanceFlags Flags = InheritanceFlags.ObjectInherit;
            // The first assignment is overwritten, so both child folders and child files inherit
            // the second rule.
            Flags = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
            // InheritOnly means this rule does not apply to the folder itself, only to what lies
            // under it. Together with the first rule, the user gets full control on both the
            // folder and its contents.
            fileSystemAccessRule = new FileSystemAccessRule(sid, Rights, Flags, PropagationFlags.InheritOnly, AccessControlType.Allow);
            isModified = false;
            directorySecurity.ModifyAccessRule(AccessControlModification.Add, fileSystemAccessRule, out isModified);
            if (!isModified) return false;
            // Nothing reaches the disk before this line, so an early false return leaves the ACL
            // unchanged.
            info.SetAccessControl(directorySecurity);
            if (isFolder)
            {
                setAttributes(info);
            }
            else
            {
                // FileAttributes.Normal clears read-only, hidden and the other attributes on the
                // file.
                File.SetAttributes(destinationDirectory, FileAttributes.Normal);
            }
            return true;
        }

        /// <summary>
        /// Walks every file under the folder, including all subfolders, adding a full-control allow
        /// rule for the current user and setting attributes to Normal. An exception on any file
        /// stops the walk and reaches the caller.
        /// </summary>
        public static void setAttributes(DirectoryInfo Info)
        {
            FileSecurity fileSecurity = null;
            foreach (FileInfo file in Info.GetFiles("*", SearchOption.AllDirectories))
            {
                //设置文件可修改
                fileSecurity = file.GetAccessControl(AccessControlSections.Access);
                fileSecurity.AddAccessRule(new FileSystemAccessRule(WindowsIdentity.GetCurrent().User, FileSystemRights.FullControl, InheritanceFlags.None, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
                file.SetAccessControl(fileSecurity);
                file.Attributes = FileAttributes.Normal;
            }
        }
    }
}
