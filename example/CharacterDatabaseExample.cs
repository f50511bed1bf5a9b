// The README's example of the character database (src/TelraNix/LightningDatabase), kept here so
// that it builds: make a CharacterDatabase, add characters with an avatar, read them back.
using System.Collections.Generic;
using TelraNix.LightningDatabase;
using UnityEngine;

public static class CharacterDatabaseExample
{
    public static List<Character> Run()
    {
        CharacterDatabase database = new CharacterDatabase();
        database.Items.Add(new Character { Avatar = new Sprite("knight") });
        database.Items.Add(new Character { Avatar = new Sprite("archer"), ASD = new ExampleClass() });
        foreach (Character character in database.Items)
        {
            Debug.Log(character.Avatar.name);
        }
        return database.Items;
    }
}
