using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

/// <summary>
/// Represents a Tree View that displays a hierarchical collection of 
/// selections. 
/// </summary>
internal partial class FileTree {
    /// <summary>
    /// The tag stored on every folder node, root included; file nodes carry an empty tag, so this
    /// value is what tells folders from files.
    /// </summary>
    private const string DorbevoFolderKey = "DorbevoFolderKey";

    /// <summary> Represents the image index that is displayed for folder nodes. </summary>
    private const int FolderImage = 0;

    /// <summary> Represents the image index that is displayed for file nodes. </summary>
    private const int FileImage = 1;

    private System.Windows.Forms.TreeView treeView;
    private System.Windows.Forms.TreeNode rootNode;
    private string rootPath;

    /// <summary>
    /// Maps a folder's full path (the node's FullPath, which begins with rootPath) to its node, so
    /// later files in the same folder skip the tree walk.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, TreeNode> nodeCache = new System.Collections.Generic.Dictionary<string, TreeNode>();

    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    /// <param name="treeView"></param>
    /// <param name="folderPath"></param>
    /// <param name="fileList"></param>
    public FileTree(System.Windows.Forms.TreeView treeView, string folderPath, System.Collections.Generic.List<string> fileList) {
        rootPath = folderPath;
        this.treeView = treeView;

        // An empty list leaves the tree without a root; AddFile creates one on demand when the
        // first file arrives.
        if (fileList.Count > 0) {
            CreateRootNode();
            this.AddFiles(fileList);
        }
    }

    private void CreateRootNode() {
        rootNode = treeView.Nodes.Add(rootPath, rootPath, FolderImage, FolderImage);
        rootNode.Tag = DorbevoFolderKey;
        nodeCache.Add(rootPath, rootNode); //build cache
    }

    private void AddFile(string filePath) {
        // The root may be missing here because the list was empty at construction or RemoveNode
        // took away the last node.
        if (treeView.Nodes.Count == 0)
            CreateRootNode();

        string dirPath = PathHelper.GetDirectory(filePath);
        string fileName = PathHelper.GetFileName(filePath);

        // Only folders missing from the cache need building: find the deepest existing ancestor,
        // then add each remaining segment below it.
        if (!nodeCache.ContainsKey(dirPath)) {
            //find last node in existing path
            TreeNode lastExistingNode = CreateIntermediateFolders(dirPath, rootNode);

            //get path of the last existing node
            string lastExistingNodePath = lastExistingNode.FullPath;

            //get the part of dirPath that is not in lastExistingPath
            string dirPath2 = dirPath.Substring(lastExistingNodePath.Length);
            // The cut keeps the separator that followed the existing node's path. Example: dirPath
            // "C:\src\a\b" with last node "C:\src" gives "\a\b", trimmed to "a\b".
            dirPath2 = dirPath2.TrimStart(Path.DirectorySeparatorChar);

            //now create folders from dirPath2 and add them as you go
            TreeNode currentNode = lastExistingNode;
            int slashIndex = -1;
            while ((slashIndex = dirPath2.IndexOf(Path.DirectorySeparatorChar)) > -1) {
                var folderName = dirPath2.Substring(0, slashIndex);
                currentNode = AddFolderNode(currentNode, folderName);
                // Cuts at the separator and drops it, so "a\b" leaves "b" for the final
                // AddFolderNode below.
                dirPath2 = dirPath2.Substring(slashIndex).TrimStart(Path.DirectorySeparatorChar);
            }
            //add the part after the last slash 
            AddFolderNode(currentNode, dirPath2);
        }

        // The folder creation above registered dirPath through AddFolderNode, since the new nodes'
        // FullPath spells out the same path.
        AddFileNode(nodeCache[dirPath], fileName);
    }

    private TreeNode AddFileNode(TreeNode parentNode, string fileName) {
        TreeNode result = null;
        //if no nodes then no sorting needed
        if (parentNode.Nodes.Count == 0) {
            result = parentNode.Nodes.Add(fileName, fileName, 1, 1);
        } else {
            bool inserted = false;
            for (int i = 0; i < parentNode.Nodes.Count; i++) {
                // Folders stay ahead of files, so the scan skips them and places the file in order
                // among its file siblings only.
                if (parentNode.Nodes[i].Tag.ToString() == DorbevoFolderKey)
                    continue;
                // Ordinal-by-culture string comparison; the file goes before the first file whose
                // name sorts after it.
                if (parentNode.Nodes[i].Text.CompareTo(fileName) > 0) {
                    result = parentNode.Nodes.Insert(i, fileName, fileName, 1, 1);
                    inserted = true;
                    break;
                }
            }
            if (!inserted)
                result = parentNode.Nodes.Add(fileName, fileName, 1, 1);
        }

        // A non-null, non-folder tag is required, because the tag-checking code calls
        // Tag.ToString() on every node.
        result.Tag = "";
        return result;
    }

    private TreeNode AddFolderNode(TreeNode parentNode, string folderName) {
        TreeNode folderNode = null;
        if (parentNode.Nodes.Count > 0) {
            //sort folders alphabetically
            bool inserted = false;
            for (int i = 0; i < parentNode.Nodes.Count; i++) {
                // Stops at the first file or at the first folder sorting after this name, so
                // folders stay sorted and always come before files.
                if (((TreeNode)parentNode.Nodes[i]).Text.CompareTo(folderName) > 0 || ((TreeNode)parentNode.Nodes[i]).Tag.ToString() != DorbevoFolderKey) {
                    folderNode = parentNode.Nodes.Insert(i, folderName, folderName, FolderImage, FolderImage);
                    inserted = true;
                    break;
                }
            }
            if (!inserted)
                folderNode = parentNode.Nodes.Add(folderName, folderName, FolderImage, FolderImage);
        } else {
            folderNode = parentNode.Nodes.Add(folderName, folderName, FolderImage, FolderImage);
        }
        folderNode.Tag = DorbevoFolderKey;

        // The guard keeps a repeated folder name from throwing, since Dictionary.Add rejects
        // duplicate keys.
        if (!nodeCache.ContainsKey(folderNode.FullPath))
            nodeCache.Add(folderNode.FullPath, folderNode);

        return folderNode;
    }

    /// <summary>
    /// Walks down from parentNode while some child is dirPath itself or one of its ancestors, and
    /// returns the deepest such node; returns parentNode when no child matches.
    /// </summary>
    private TreeNode CreateIntermediateFolders(string dirPath, TreeNode parentNode) {
        TreeNode currentNode = parentNode;
        bool found = false;
        while (!found) {
            //assume not being found
            bool isFound = false;
            foreach (TreeNode childNode in currentNode.Nodes) {
                // Adding the separator keeps "C:\src\ab" from matching a sibling folder
                // "C:\src\a".
                if (dirPath == childNode.FullPath || StringHelper.StartsWith(dirPath, childNode.FullPath + Path.DirectorySeparatorChar)) {
                    currentNode = childNode;
                    isFound = true;
                    break;
                }
            }

            if (!isFound) {
                found = true;
                break;
            }
        }
        return currentNode;
    }

    /// <summary>
    /// Gets the node identified by the given key
    /// </summary>
    /// <param name="searchKey">The key to search for.</param>
    /// <returns>The node if it is found; otherwise, null.</returns>
    public TreeNode FindNode(string searchKey, TreeNode parentNode) {
        foreach (TreeNode node in parentNode.Nodes) {
            // Only direct children are searched; nested nodes need the matching parent passed in.
            if (node.TreeView != null && node.FullPath == searchKey)
                return node;
        }
        return null;
    }

    /// <summary>
    /// Removes the given node together with any folders that only contain it.
    /// </summary>
    /// <param name="nodeToRemove">The node to remove.</param>
    public void RemoveNode(TreeNode nodeToRemove) {
        if (nodeToRemove != null) {

            // Cache entries for the folder and everything under it must go, or AddFile would reuse
            // detached nodes for later files.
            if (nodeToRemove.Tag.ToString() == DorbevoFolderKey) //if folder, remove descendants from cache
            {
                string folderPath = nodeToRemove.FullPath;
                if (nodeCache.ContainsKey(folderPath))
                    nodeCache.Remove(folderPath);

                HashSet<string> keysToRemove = new HashSet<string>();
                // Keys are collected first because a Dictionary cannot be changed while it is
                // enumerated.
                foreach (string key in nodeCache.Keys) {
                    if (key == folderPath || StringHelper.StartsWith(key, folderPath + System.IO.Path.DirectorySeparatorChar))
                        keysToRemove.Add(key);
                }

                foreach (string key in keysToRemove)
                    nodeCache.Remove(key);
            }

            TreeNode parentNode = nodeToRemove;
            TreeNode currentNode = nodeToRemove;
            while (currentNode.Parent != null) {
                currentNode = currentNode.Parent;
                // A parent whose only child is the chain being removed would be left empty, so the
                // removal climbs to the highest such ancestor, root included.
                if (currentNode.Nodes.Count == 1) //only has folder or the node to remove
                {
                    if (nodeCache.ContainsKey(currentNode.FullPath))
                        nodeCache.Remove(currentNode.FullPath);
                    parentNode = currentNode;
                    continue;
                } else
                    break;
            }
            parentNode.Remove();

            // Clearing rootNode when the tree empties lets AddFile build a new root and FilePaths
            // return an empty list.
            if (treeView.Nodes.Count == 0)
                rootNode = null;
        }
    }

    /// <summary>
    /// Adds a node for each of the given file paths.
    /// </summary>
    /// <param name="filePaths">The list of file paths.</param>
    public void AddFiles(System.Collections.Generic.List<string> filePaths) {
        foreach (var filePath in filePaths)
            AddFile(filePath);
        // Expands every node after the batch, not after each file.
        treeView.ExpandAll();
    }

    public System.Collections.Generic.List<string> FilePaths {
        get {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            if (rootNode != null) {
                this.CollectFilePaths(rootNode, list);
            }
            return list;
        }
    }

    public void CollectFilePaths(TreeNode curNode, System.Collections.Generic.List<string> list) {
        // Folders recurse and contribute no entry of their own, so the result holds file paths
        // only.
        if (curNode.Tag.ToString() == DorbevoFolderKey) {
            if (curNode.Nodes != null) {
                foreach (System.Windows.Forms.TreeNode thisNode in curNode.Nodes) {
                    if (thisNode.Tag.ToString() == DorbevoFolderKey)
                        this.CollectFilePaths(thisNode, list);
                    else
                        list.Add(thisNode.FullPath);
                }
            }
        } else
            list.Add(curNode.FullPath);
    }
}
