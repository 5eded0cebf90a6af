/*
 * Decides from stored category data whether one category may move into another, by comparing who
 * can see each, and whether a category is shared at all.
 */
using System;
using System.Collections.Generic;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Entity;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.Client.Entity
{
    public class CategorySharing
    {
        public static bool IsMoveAllowed(Guid srcCategoryId, Guid destCategoryId)
        {
            CategoryLong src = CategoryDB.Read(srcCategoryId);
            CategoryLong dest = CategoryDB.Read(destCategoryId);

            //target can see all that src can
            Dictionary<Guid,Guid> targetUsers = new Dictionary<Guid, Guid>();
            foreach (var idUser in dest.SharedToUsers)
            {
                targetUsers.Add(idUser,idUser);
            }
            // Keys are everyone who can see dest, its shared users plus its owner; Add throws if
            // an id repeats, such as an owner also listed as shared.
            targetUsers.Add(dest.Category.OwnerId, dest.Category.OwnerId);

            // Set when someone who sees src cannot see dest, and the method returns its negation.
            // For example, src shared to A and owned by O, with dest shared to A and O, sets
            // nothing, so the result is true.
            bool isMoveAllowed = false;
            foreach (var idUser in src.SharedToUsers)
            {
                if(!targetUsers.ContainsKey(idUser))
                {
                    isMoveAllowed = true;
                    break;
                }
            }

            if (!targetUsers.ContainsKey(src.Category.OwnerId))
            {
                isMoveAllowed = true;
            }

            return !isMoveAllowed;
        }

        public static bool IsCategoryShared(Guid categoryId)
        {
            // The owner alone does not count as sharing.
            return CategoryDB.Read(categoryId).SharedToUsers.Count > 0;
        }
    }
}
