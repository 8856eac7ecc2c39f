/*
 * Edits the saved list of project groups and each group's project lines, both stored as
 * newline-joined option values. Each method reads a fresh copy through SavedProjectGroups or
 * GroupProjects, changes it and writes it back, and every write saves the settings file at once. A
 * group's projects sit under ProjectGroupKey plus the group name, so renaming moves that value to
 * the new key and deleting removes it.
 */
using System.Collections.Generic;

/// <summary>
/// The project-group changes that the group dialogs (frmProjectGroups, frmProjectGroup) make: a
/// group is a name in the list of groups and one "project TAB converted project folder" line per
/// project, read back by GroupProjects.
/// </summary>
internal static partial class TorbeLio
{
    public static void AddProjectGroup(string groupName)
    {
        List<string> groups = SavedProjectGroups;
        // Adding a name that is already saved changes nothing and writes nothing.
        if (!groups.Contains(groupName))
        {
            groups.Add(groupName);
            SaveProjectGroups(groups);
        }
    }

    public static void DeleteProjectGroup(string groupName)
    {
        List<string> groups = SavedProjectGroups;
        groups.Remove(groupName);
        SaveProjectGroups(groups);
        RemoveOptionValue(ProjectGroupKey + groupName);
    }

    public static void RenameProjectGroup(string oldName, string newName)
    {
        List<string> groups = SavedProjectGroups;
        // oldName must be a saved group: IndexOf gives -1 for an unknown name and the indexer then
        // throws.
        groups[groups.IndexOf(oldName)] = newName;
        SaveProjectGroups(groups);
        // The value is copied before the old key is removed; a group with no saved projects gets
        // "" under its new name.
        SetOptionValue(ProjectGroupKey + newName, GetOptionValue(ProjectGroupKey + oldName, ""));
        RemoveOptionValue(ProjectGroupKey + oldName);
    }

    public static void AddProjectToGroup(string groupName, string sourceProject, string convertedProjectFolder)
    {
        // The group must already be saved, because GroupProjects returns null for an unknown name.
        List<KeyValuePair<string, string>> projects = GroupProjects(groupName);
        projects.Add(new KeyValuePair<string, string>(sourceProject, convertedProjectFolder));
        SaveGroupProjects(groupName, projects);
    }

    public static void DeleteProjectFromProjectGroup(string groupName, string sourceProject)
    {
        List<KeyValuePair<string, string>> projects = GroupProjects(groupName);
        // Every entry for that project file is removed, including duplicates added earlier.
        projects.RemoveAll(project => project.Key == sourceProject);
        SaveGroupProjects(groupName, projects);
    }

    private static void SaveProjectGroups(List<string> groups)
    {
        // An empty list is stored as "", which SavedProjectGroups reads back as no groups.
        SetOptionValue(ProjectGroupsKey, string.Join("\n", groups));
    }

    private static void SaveGroupProjects(string groupName, List<KeyValuePair<string, string>> projects)
    {
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string> project in projects)
            lines.Add(project.Key + "\t" + project.Value);
        SetOptionValue(ProjectGroupKey + groupName, string.Join("\n", lines));
    }
}
