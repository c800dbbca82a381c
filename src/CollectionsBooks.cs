/*
 * Serializable shape of the collections JSON that GameController parses: an array of collections,
 * each with an id, a type and books holding two int arrays.
 */
using System;

/// <summary>
/// Resources/Collections.json; collectionType 1 is a premium collection.
/// </summary>
[Serializable]
public class CollectionsBooks
{
    public Collection[] collectionsArray;

    [Serializable]
    public class Collection
    {
        public int collectionID;
        public int collectionType;
        public Book[] booksArray;
    }

    [Serializable]
    public class Book
    {
        public int[] blockedImages;
        public int[] imagesOrder;
    }
}
