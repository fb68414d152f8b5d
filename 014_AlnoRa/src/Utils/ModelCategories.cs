/*
 * Holds a tree of category nodes, each wrapping one EonCategory. AddChild builds the tree, and
 * ReturnAllChildCategories flattens every descendant into one EonCategoryCollection, depth first,
 * through the recursive ReturnChildren. The node it is called on is left out.
 */
using CylaDor.ExperienceServices.CreatorServices;
using Microsoft.Practices.Prism.ViewModel;
using System.Collections.Generic;

namespace AlnoRa.Utils
{
    internal class ModelCategories
    {
        private List<ModelCategories> childCategories = new List<ModelCategories>();

        public EonCategory categoryinfo;

        /// <summary>
        /// Fills the caller's shared collection so the whole subtree ends up in one list.
        /// </summary>
        void ReturnChildren( EonCategoryCollection currentchildren )
        {
            if ( childCategories == null ) return;
            
            foreach( ModelCategories category in childCategories )
            {
                currentchildren.Add( category.categoryinfo );
                category.ReturnChildren( currentchildren );
            }
            
        }
        public EonCategoryCollection ReturnAllChildCategories()
        {
            var eonCategoryCollection = new EonCategoryCollection();
            if ( childCategories == null)return null;

            // For children A (with child A1) and B, the order is A, A1, B.
            foreach (ModelCategories category in childCategories)
            {
                eonCategoryCollection.Add(category.categoryinfo);
                category.ReturnChildren(eonCategoryCollection);
            }

            return eonCategoryCollection;
        }

        public void AddChild( ModelCategories modelcategory )
        {
            childCategories.Add( modelcategory );
        }
    }
}
