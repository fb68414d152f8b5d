/*
 * Supplies lists of content entries (spaces, 3D applications, videos and presentations) through
 * one abstract Repository with two backings. LocalRepository reads metadata from the
 * RepositoryManager singleton, converts each item to a ColiseumContent and puts a fixed import
 * entry at the front of each list. XMLRepository loads one XML catalogue when Contruct receives
 * its path, maps element attributes to ColiseumContent through Convert, and writes space changes
 * back to that same path. RepositoryDirector just forwards a URI to a repository's Contruct, which
 * a caller runs before reading lists.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using BribeNor.Control.ContentRepository.Data;

using LorveVio.Control.ContentRepository;
using LorveVio.Control.ContentRepository.Models;


namespace BribeNor.Control.ContentRepository.Controller
{
    /// <summary>
    /// Common contract for content sources, so callers can hold either backing behind one type and
    /// pick it at construction time.
    /// </summary>
    public abstract class Repository
    {
        public abstract List<ColiseumContent> GetSpaces();
        public abstract List<ColiseumContent> Get3DApps();
        public abstract List<ColiseumContent> GetVideos();
        public abstract List<ColiseumContent> GetPPTs();
        /// <summary>
        /// Prepares the repository for use from a location string; each subclass decides whether it
        /// uses the string at all.
        /// </summary>
        public abstract void Contruct(string repositoryURI);
        public abstract void AddSpace(ColiseumContent content);
        public abstract void DeleteSpace(ColiseumContent selected);


    }

    /// <summary>
    /// Builds lists from locally stored metadata and gives no ID or Type to the entries it creates,
    /// so both keep their defaults.
    /// </summary>
    public sealed class LocalRepository : Repository
    {
        /// <summary>
        /// Stays null until Contruct runs, so every Get method throws a NullReferenceException if
        /// called before it.
        /// </summary>
        private RepositoryManager manager;

        public RepositoryManager Manager
        {
          get { return manager; }
          set { manager = value; }
        }
        
        /// <summary>
        /// The URI is ignored here; the shared manager instance is the only source this repository
        /// reads.
        /// </summary>
        public override void Contruct(string repositoryURI)
        {
            Manager = RepositoryManager.Instance;
        }

        public override List<ColiseumContent> GetSpaces()
        {
            List<ColiseumContent> spaces = new List<ColiseumContent>();

            //First add import space selection
            ColiseumContent importSpace = new ColiseumContent();

            // The import entry has no PrototypeURL and ID 0, which is what separates it from
            // stored spaces in the returned list.
            importSpace.Name = "Import space";
            importSpace.Description = "Click here to import your own space";
            importSpace.ThumbnailURL = @"Resources\Thumbnails\Spaces\importspace.png";

            // Added before the loop, so it is always at index 0 and the stored spaces follow in
            // the order the manager yields them.
            spaces.Add(importSpace);

            //Add all local storage space
            foreach (var local in Manager.LoadAllEnvironmentMetadata())
            {
                // Each metadata item maps one-to-one, so an empty store yields a list holding only
                // the import entry.
                spaces.Add(ConvertLocalContentToColiseumContent(local));
            }
            
            return spaces ;
        }

        /// <summary>
        /// Shared by all four Get methods, so any change to the mapping affects spaces,
        /// applications, videos and presentations alike.
        /// </summary>
        private static ColiseumContent ConvertLocalContentToColiseumContent(EonLocalContent content)
        {
            ColiseumContent space = new ColiseumContent();
            space.Name = content.Name; 
            space.Description = content.Description; 
            
            // The stored file name becomes the prototype location that XMLRepository.DeleteSpace
            // later matches on.
            space.PrototypeURL = content.Filename;

            // Only the file name of the stored thumbnail is kept and rebased under the configured
            // thumbnails folder, e.g. a thumbnail of "C:\old\pic.png" becomes
            // Path.Combine(ThumbnailsPath, "pic.png").
            space.ThumbnailURL = System.IO.Path.Combine(Configurations.ThumbnailsPath,System.IO.Path.GetFileName(content.Thumbnail));
            // Online availability is inferred from the shape of Source alone; a Source that does
            // not match the URL pattern, including an empty one, gives false, and a null one makes
            // IsMatch throw.
            if (isValidUrl(content.Source))
            {
                space.IsAvaiableOnline = true;
            } else
            {
                space.IsAvaiableOnline = false;
            }
            
            return space;
        }

        /// <summary>
        /// Returns true only when the whole string matches, because the pattern is anchored with ^
        /// and $ and compared case-insensitively.
        /// </summary>
        private static bool isValidUrl(string url)
        {
            //http://regexlib.com/REDetails.aspx?regexp_id=756
            string pattern = @"^(http|https|ftp)\://[a-zA-Z0-9\-\.]+\.[a-zA-Z]{2,3}(:[a-zA-Z0-9]*)?/?([a-zA-Z0-9\-\._\?\,\'/\\\+&amp;%\$#\=~])*[^\.\,\)\(\s]$";
            // A new compiled Regex is built on every call, so the compile cost is paid for each
            // converted item.
            System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);
            return rgx.IsMatch(url);
        }

        /// <summary>
        /// Reads through the manager field directly, which is the same object the Manager property
        /// returns.
        /// </summary>
        public override List<ColiseumContent> Get3DApps()
        {
            List<ColiseumContent> apps = new List<ColiseumContent>();

            //First add import application selection
            ColiseumContent importApp = new ColiseumContent();

            importApp.Name = "Import application";
            importApp.Description = "Click here to import your own 3D application prototype";
            importApp.ThumbnailURL = @"Resources\Thumbnails\Applications\importApp.png";

            apps.Add(importApp);
            
            //Second add all local storage 
            
            foreach (var local in manager.LoadAll3DApplicationMetadata())
            {
                apps.Add(ConvertLocalContentToColiseumContent(local));
            }

            return apps;
                
        }

        /// <summary>
        /// Same shape as GetSpaces: a fixed import entry first, then one converted entry per stored
        /// video.
        /// </summary>
        public override List<ColiseumContent> GetVideos()
        {
            List<ColiseumContent> videos = new List<ColiseumContent>();
            //First add import video selection
            ColiseumContent importVideo = new ColiseumContent();

            importVideo.Name = "Import video";
            importVideo.Description = "Click here to import your own video to share with the meeting";
            importVideo.ThumbnailURL = @"Resources\Thumbnails\Videos\importvideo.png";

            videos.Add(importVideo);

            //for all Local storaged Meta Video data
            //convert to ColiseumContent and add to video list

            foreach (var local in manager.LoadAllVideoMetadataFromLocalStorage())
            {
                videos.Add(ConvertLocalContentToColiseumContent(local));
            }


            return videos;
        }

        /// <summary>
        /// Same shape as GetSpaces: a fixed import entry first, then one converted entry per stored
        /// presentation.
        /// </summary>
        public override List<ColiseumContent> GetPPTs()
        {
            List<ColiseumContent> slides = new List<ColiseumContent>();

            //First add import presentation selection
            ColiseumContent importPPT = new ColiseumContent();

            importPPT.Name = "Import presentation";
            importPPT.Description = "Click to import your own powerpoint presentation to share with the meeting";
            importPPT.ThumbnailURL = @"Resources\Thumbnails\Presentations\importppt.png";

            slides.Add(importPPT);

            //for all Local storaged Meta PPT data
            //convert to ColiseumContent and add to ppt list
            foreach (var local in manager.LoadAllPresentationMetadataFromLocalStorage())
            {
                slides.Add(ConvertLocalContentToColiseumContent(local));
            }


            return slides;
        }

        public override void AddSpace(ColiseumContent content)
        {
        }

        public override void DeleteSpace(ColiseumContent selected)
        {

        }

    }

    /// <summary>
    /// XMLRepository class provides an abstract interface for all the context data(space, videos or applications)
    /// stored in the application
    /// </summary>
    public sealed class XMLRepository : Repository
    {
        /// <summary>
        /// With XmlResolver set to null, loading resolves no external DTDs or entities.
        /// </summary>
        XmlDocument doc = new XmlDocument { XmlResolver = null };
        private string _RepositoryPath;

        /// <summary>
        /// Write-only so the path can only be set together with a reload of the document.
        /// </summary>
        internal string RepositoryPath
        {
            set 
            { 
                _RepositoryPath = value;
                // Loading happens inside the setter, so an unreadable or malformed file makes
                // Contruct throw, and setting a new path replaces the whole in-memory catalogue.
                doc.Load(_RepositoryPath);
            }
        }

        public override void Contruct(string repositoryURI)
        {
            RepositoryPath = repositoryURI;
        }

        /// <summary>
        /// Turns each XML node into a ColiseumContent, reading attributes one by one so a single
        /// bad attribute does not drop the node.
        /// </summary>
        private List<ColiseumContent> Convert(XmlNodeList nodelist)
        {
            List<ColiseumContent> list = new List<ColiseumContent>();
            ColiseumContent colContent;

            foreach (XmlNode node in nodelist)
            {
                colContent = new ColiseumContent();
                
                try
                {
                    // A missing attribute gives a null entry, whose Value access throws; that and
                    // a non-numeric id such as "abc" both land in the catch and give ID 0.
                    colContent.ID = Int32.Parse(node.Attributes["id"].Value);
                }
                catch
                {
                    colContent.ID = 0;
                }
                

                try
                {
                    colContent.Name = node.Attributes["name"].Value;
                }
                catch
                {
                    // Missing text attributes become empty strings rather than null, so callers
                    // can use them without null checks.
                    colContent.Name = "";
                }
                

                try
                {
                    colContent.Description = node.Attributes["description"].Value;
                }
                catch
                {
                    colContent.Description = "";
                }

                try
                {
                    colContent.Type = node.Attributes["type"].Value;
                }
                catch
                {
                    colContent.Type = "";
                }
                   


                try
                {
                    
                    colContent.ThumbnailURL = node.Attributes["thumbnailURI"].Value;
                }
                catch
                {
                    colContent.ThumbnailURL = "";
                }

                try
                {
                    colContent.PrototypeURL = node.Attributes["prototypeURI"].Value;
                }
                catch
                {
                    colContent.PrototypeURL = "";
                }

                // Every node is added even if all its attributes are missing, giving an entry with
                // ID 0 and empty strings.
                list.Add(colContent);
            }
            return list;
        }


        public override List<ColiseumContent> GetSpaces()
        {
            // The XPath fixes the expected layout as a bribenor root holding environments and then
            // environment elements; other layouts yield an empty list.
            if (doc.SelectNodes("/bribenor/environments/environment") != null)
            {
                XmlNodeList nodelist = doc.SelectNodes("/bribenor/environments/environment");
                return Convert(nodelist);
            }
            else
            {
                return new List<ColiseumContent>();
            }
        }

        public override List<ColiseumContent> Get3DApps()
        {
            if (doc.SelectNodes("/bribenor/applications/application") != null)
            {
                XmlNodeList nodelist = doc.SelectNodes("/bribenor/applications/application");
                return Convert(nodelist);
            }
            else
            {
                return new List<ColiseumContent>();
            }

        }

        public override List<ColiseumContent> GetVideos()
        {
            if (doc.SelectNodes("/bribenor/videos/video") != null)
            {
                XmlNodeList nodelist = doc.SelectNodes("/bribenor/videos/video");
                return Convert(nodelist);
            }
            else
            {
                return new List<ColiseumContent>();
            }
        }

        public override List<ColiseumContent> GetPPTs()
        {
            if (doc.SelectNodes("/bribenor/presentationslides/presentationslide") != null)
            {
                XmlNodeList nodelist = doc.SelectNodes("/bribenor/presentationslides/presentationslide");
                return Convert(nodelist);
            }
            else
            {
                return new List<ColiseumContent>();
            }
        }

        /// <summary>
        /// Adds the element and saves straight away, so the file on disk always holds the new
        /// space. This throws if the catalogue has no /bribenor/environments element.
        /// </summary>
        public override void AddSpace(ColiseumContent content)
        {
            XmlElement environment = doc.CreateElement("environment");
            environment.SetAttribute("id", content.ID.ToString());
            environment.SetAttribute("name", content.Name);
            environment.SetAttribute("description", content.Description);
            environment.SetAttribute("type", content.Type);
            environment.SetAttribute("prototypeURI", content.PrototypeURL);
            environment.SetAttribute("thumbnailURI", content.ThumbnailURL);
            // The new element goes after existing environments, so GetSpaces returns it last.
            doc.SelectSingleNode("/bribenor/environments").AppendChild(environment);

            // Saving writes the whole in-memory document back to the path it was loaded from.
            doc.Save(this._RepositoryPath);
        }


        /// <summary>
        /// Matches entries by prototypeURI only, so every environment sharing the selected
        /// PrototypeURL is a removal candidate and ID and name are ignored.
        /// </summary>
        public override void DeleteSpace(ColiseumContent selected)
        {
            if (doc.SelectNodes("/bribenor/environments/environment") != null)
            {
                XmlNode parent = doc.SelectSingleNode("/bribenor/environments");
                XmlNodeList nodelist = doc.SelectNodes("/bribenor/environments/environment");
                foreach (XmlNode node in nodelist)
                {
                    XmlAttribute prototype = node.Attributes["prototypeURI"];
                    // Nodes without a prototypeURI attribute are skipped instead of throwing.
                    if (prototype != null && prototype.Value == selected.PrototypeURL)
                    {
                        parent.RemoveChild(node);
                        // The file is saved right after each removal, so the disk copy follows
                        // every deleted node.
                        doc.Save(this._RepositoryPath);
                    }
                }
            }
        }
    }

    /// <summary>
    /// no use in this project, but remained for expansion for different source of repository
    /// </summary>
    public class RepositoryDirector
    {
        /// <summary>
        /// Only forwards the call, so the repository passed in decides how the URI is used.
        /// </summary>
        public void Contruct(Repository rep, string uri)
        {
            rep.Contruct(uri);
        }
    }

}
