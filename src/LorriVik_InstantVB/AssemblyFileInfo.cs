/*
 * Holds the referenced assemblies that the converter loads and adds them by path. Adding builds an
 * AssemblyInfo, which reads the file at once, and only successful reads are kept.
 * LoadAssemblyModels then makes three full passes over the list, so every assembly's types load
 * before any methods, and all methods before any properties.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;

namespace LorriVik_InstantVB
{
internal class AssemblyFileInfo
{
    /// <summary>
    /// Returns true whenever the read succeeded, even when an equal entry was already present and
    /// nothing was added.
    /// </summary>
    public bool AddAssembly(string filename, bool useGenericsInDotNetMethodCache)
    {
      bool foundAssembly;
      AssemblyInfo assemblyInfo = new AssemblyInfo(filename, useGenericsInDotNetMethodCache, out foundAssembly);
      
      if (foundAssembly && assemblyInfo != null)
      {
        if (!assemblies.Contains(assemblyInfo))
          assemblies.Add(assemblyInfo);
        
        return true;
      }
      
      return false;
    }

    public List<AssemblyInfo> Assemblies
    {
      get {return assemblies;}
    }

    /// <summary>
    /// Compares by AssemblyFilename, which after a successful load is the assembly's simple name.
    /// </summary>
    public bool ContainsAssembly(AssemblyInfo assemblyToFind)
    {
      foreach (AssemblyInfo assemblyInfo in assemblies)
      {
        if (assemblyInfo.AssemblyFilename == assemblyToFind.AssemblyFilename)
          return true;
      }
      
      return false;
    }

    public bool TryAddAssembly(string filename, bool useGenericsInDotNetMethodCache)
    {
      if (AddAssembly(filename, useGenericsInDotNetMethodCache))
        return true;
      
      return false;
    }

    /// <summary>
    /// fileExists reports only whether the path exists; a failed load adds a message when a list is
    /// given.
    /// </summary>
    public void AddAssemblyFile(string filename, string failureMessage, List<FileMessage> fileMessages, out bool fileExists, bool useGenericsInDotNetMethodCache)
    {
      if (File.Exists(filename))
      {
        fileExists = true;
        
        if (!AddAssembly(filename, useGenericsInDotNetMethodCache))
        {
          FileMessage message = new FileMessage(failureMessage, "", false);
          
          if (fileMessages != null)
            fileMessages.Add(message);
        }
      }
      else
        fileExists = false;
    }

    public void LoadAssemblyModels()
    {
      // Any exception stops the remaining loading and is swallowed without a report.
      try
      {
        if (assemblies == null || assemblies.Count == 0)
          return;
        
        foreach (AssemblyInfo assemblyInfo in assemblies)
          assemblyInfo.LoadDotNetTypes();
        
        foreach (AssemblyInfo assemblyInfo in assemblies)
          assemblyInfo.LoadDotNetMethods();
        
        foreach (AssemblyInfo assemblyInfo in assemblies)
          assemblyInfo.LoadDotNetProperties();
      }
      catch (Exception)
      {
      }
    }

    private readonly List<AssemblyInfo> assemblies = new List<AssemblyInfo>();
}
}
