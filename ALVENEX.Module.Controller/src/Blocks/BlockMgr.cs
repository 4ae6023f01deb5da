/*
 * Stores each block as its own profile file named after the block, and lists, loads, saves and
 * deletes blocks by name. FileName is the one place that maps a name to a path, so every method
 * agrees on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ALVENEX.Core;
using SelreFen.IO.Profile;

namespace ALVENEX.Module.Controller.Blocks
{
    /// <summary>
    /// 块库管理：每个块一个文件，保存在 Profiles\Blocks 下，文件名即块名称
    /// </summary>
    public static class BlockMgr
    {
        private const string Extension = ".block";

        private static readonly string BlocksPath = FilePath.Profiles + @"\Blocks";

        /// <summary>
        /// 块名称列表（按名称排序）
        /// </summary>
        public static string[] GetFilesNames()
        {
            // Without the folder there are no blocks, so an empty array is returned instead of
            // throwing.
            if (!Directory.Exists(BlocksPath))
                return new string[0];
            List<string> names = new List<string>();
            foreach (string file in Directory.GetFiles(BlocksPath, "*" + Extension))
            {
                names.Add(Path.GetFileNameWithoutExtension(file));
            }
            // Sorted by ordinal comparison ignoring case.
            names.Sort(StringComparer.OrdinalIgnoreCase);
            return names.ToArray();
        }

        /// <summary>
        /// 读取块；文件中缺少的项保持默认值，名称总是文件名
        /// </summary>
        public static BlockStyle GetBlockStyle(string name)
        {
            BlockStyle block = new BlockStyle();
            iProfile.Load(FileName(name), block);
            // The name comes from the file and overrides any name stored inside, so renaming a
            // file renames the block.
            block.Name = name;
            return block;
        }

        /// <summary>
        /// 保存块（文件名即块名称）
        /// </summary>
        public static bool SaveBlockStyle(BlockStyle block)
        {
            // Creates the folder on first save; an existing folder is left as it is.
            Directory.CreateDirectory(BlocksPath);
            return iProfile.Save(FileName(block.Name), block);
        }

        /// <summary>
        /// 删除块
        /// </summary>
        public static void DeleteBlock(string name)
        {
            string fileName = FileName(name);
            // Deleting a block that has no file does nothing.
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        private static string FileName(string name)
        {
            return BlocksPath + "\\" + name + Extension;
        }
    }
}
