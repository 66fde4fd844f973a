/*
 * Saves the colony to a semicolon-separated text file and rebuilds it from one. save_game writes a
 * header of scene build index and sandbox flag. It then writes one line each for the player, the
 * queen, bees, larvae, food items, eggs and dug chambers, each line starting with a type code and
 * an x, y, z position. load_saved_game reads the header into is_sandbox_mode and hands each later
 * line to a Loader generate method chosen by its type code. The save path built in Start is
 * replaced by Game_Info's path whenever that object exists at save time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.UI;

public class Data_Manager : MonoBehaviour
{
    public enum game_mode { normal = 0, play_ground = 1 }
    public Player_Brain player;
    public AntColony colony;
    public Nest_Info nest;
    public Loader generator;
    public string save_game_name;
    /// <summary>
    /// Built in Start as persistentDataPath, a slash, save_game_name and .dat, so a name of slot1
    /// gives persistentDataPath/slot1.dat.
    /// </summary>
    private string save_game_path;

    /// <summary>
    /// Read from the second header field on load and written back as the second header field by
    /// save_game; CreatorPanel destroys itself when it is 0.
    /// </summary>
    public int is_sandbox_mode;

    // Start is called before the first frame update
    void Start()
    {
        save_game_path = Application.persistentDataPath+ "/"+save_game_name+".dat";
        check_saves();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void check_saves()
    {
        DirectoryInfo dInfo = new DirectoryInfo(Application.persistentDataPath);
        // Only files whose names end in savegame.dat are matched, and their names are only logged.
        FileInfo[] info = dInfo.GetFiles("*savegame.dat");
        foreach (FileInfo f in info)
        {
            Debug.Log(f.Name);
        }
    }

    /// <summary>
    /// Returns the first field of the first line, which save_game writes as the scene build index;
    /// an empty file leaves the default of 1, and a non-number in that field makes int.Parse throw.
    /// </summary>
    public int read_ant_species(string save_game_pth){

        int out_species = 1;

        using (StreamReader inp = new StreamReader(save_game_pth))
            {
                string line_text;
                while ((line_text = inp.ReadLine()) != null)
                {     
                    //Parse Scene Index
                    out_species = int.Parse(line_text.Split(';')[0]);
                    break;
                }
            }

        return out_species;
    }

    public void load_saved_game(string save_game_pth)
    {
        
         using (StreamReader inp = new StreamReader(save_game_pth))
            {
                string line_text;
                int i=0;
                while ((line_text = inp.ReadLine()) != null)
                {
                    
                    if(i > 0)
                    {

                    // Every record needs at least four fields, because the position is parsed from
                    // fields 1 to 3 before the type code is checked; a shorter line throws.
                    string[] fields = line_text.Split(';');
                    string type = fields[0];
                    float pos_x = float.Parse(fields[1]);
                    float pos_y = float.Parse(fields[2]);
                    float pos_z = float.Parse(fields[3]);




                    // The type codes are compared one after another, so each line runs at most the
                    // block for its code, and a line with an unknown code adds nothing.
                    if(type == "p")
                    {
                        player.transform.position = new Vector3(pos_x,pos_y, pos_z);
                        // The player's energy is the fifth field.
                        player.GetComponent<Player_Brain>().enegy_level = float.Parse(fields[4]);
                    }
                    if(type == "a")
                    {
                        // Each bee line comes back as one bee; the caste is the fifth field, 1 for
                        // nest bees and 0 for scouts as written by save_game.
                        int caste = int.Parse(fields[4]);

                        generator.generate_ants( 1, caste, generator.pregab_ant, new Vector3(pos_x,pos_y,pos_z), false, true);
                        
                        
                    }

                    // Princess lines use the queen prefab and male lines the male prefab, each
                    // through generate_ants with the saved caste.
                    if(type == "aq")
                    {
                        int caste = int.Parse(fields[4]);

                        generator.generate_ants( 1, caste, generator.pregab_queen, new Vector3(pos_x,pos_y,pos_z), false, true);
                        
                        
                    }

                    if(type == "am")
                    {
                        int caste = int.Parse(fields[4]);

                        generator.generate_ants( 1, caste, generator.prefab_male, new Vector3(pos_x,pos_y,pos_z), false, true);
                        
                        
                    }
                    
                    if(type == "q")
                    {
                    int stage = int.Parse(fields[4]);
                    // The colony queen is created at the colony nest's position.
                    generator.generate_queens(1, 1, generator.pregab_queen, colony.nest.transform.position,true);

                    }

                    if(type == "l")
                    {
                        // Larva fields five and six are growth and food, in the order save_game
                        // writes them; generate_larvas takes food before growth.
                        generator.generate_larvas(1, new Vector3(pos_x,pos_y, pos_z), float.Parse(fields[5]), float.Parse(fields[4]));
                    }

                    if(type == "f")
                    {
                        generator.generate_food_obj(1, new Vector3(pos_x,pos_y, pos_z), new GameObject());
                    }

                    if(type == "e")
                    {
                        generator.generate_eggs(1, new Vector3(pos_x,pos_y, pos_z));
                    }

                    if (type == "n")
                    {
                        // Nest lines carry a chamber name, an active flag, then optional rock
                        // scales, three fields a rock in the chamber's rock order.
                        generator.generate_nest(fields[4], bool.Parse(fields[5]), new Vector3(pos_x,pos_y, pos_z));
                        // The rocks come from the last chamber in chmaber_list, which has to be
                        // the one generate_nest just added.
                        var rocks = nest.chmaber_list[nest.chmaber_list.Count - 1].GetComponent<Chamber>().rock;
                        // The loop stops at the shorter of the rock list and the saved scales: a
                        // line with 12 fields gives scales to rocks 0 and 1 (fields 6 to 11),
                        // because for rock 2 the index 8 + 2 * 3 = 14 is not below 12. Active
                        // chambers are saved without rock scales, so for them the loop does
                        // nothing.
                        for (int r = 0; r < rocks.Count && 8 + r * 3 < fields.Length; r++)
                            rocks[r].transform.localScale = new Vector3(float.Parse(fields[6 + r * 3]), float.Parse(fields[7 + r * 3]), float.Parse(fields[8 + r * 3]));
                    }


                    if(type == "fa")
                    {
                        generator.generate_apple(1, new Vector3(pos_x,pos_y, pos_z));
                    }

                    if(type == "fb")
                    {
                        generator.generate_berry(1, new Vector3(pos_x,pos_y, pos_z));
                    }

                    if(type == "fp")
                    {
                        generator.generate_protein(1, new Vector3(pos_x,pos_y, pos_z));
                    }
                    







                    }
                    else
                    {
                        // The header holds the scene build index and the sandbox flag; only the
                        // flag is read here.
                        var header = line_text.Split(';');

                        is_sandbox_mode = int.Parse(header[1]);
                    }

                    i=i+1;
                }
            }
        
    }

    public void save_game(string filename)
    {

        // When a Game_Info object exists, its save_path replaces the path built in Start.
        if(GameObject.Find("Game_Info") != null)
        {
            save_game_path = GameObject.Find("Game_Info").GetComponent<Game_Info>().save_path;
        }

        

        //Saving the actual Data-Vaues

            using (StreamWriter outputFile = new StreamWriter(save_game_path))
            {
                // The header is the scene build index and then the sandbox flag; read_ant_species
                // reads the first field and load_saved_game the second.
                outputFile.WriteLine(SceneManager.GetActiveScene().buildIndex.ToString()+";"+is_sandbox_mode.ToString());

                
                outputFile.WriteLine("p;"+player.transform.position.x+";"+player.transform.position.y+";"+player.transform.position.z+";"+player.enegy_level.ToString());
                // The queen line always stores 1 in its fifth field.
                outputFile.WriteLine("q;"+colony.ant_queen.transform.position.x+";"+colony.ant_queen.transform.position.y+";"+colony.ant_queen.transform.position.z+";"+1.ToString());

                // Null entries are skipped in each list, so bees whose objects were destroyed are
                // not written.
                foreach (var k in colony.nest_ant)
                {
                    if(k != null)
                    {
                    outputFile.WriteLine("a;"+k.transform.position.x+";"+k.transform.position.y+";"+k.transform.position.z+";"+1.ToString());
                    }
                }

                foreach (var k in colony.queen_ant)
                {
                    if(k != null)
                    {
                    outputFile.WriteLine("aq;"+k.transform.position.x+";"+k.transform.position.y+";"+k.transform.position.z+";"+1.ToString());
                    }
                }

                foreach (var k in colony.male_ant)
                {
                    if(k != null)
                    {
                    // Male and scout lines carry caste 0 and nest and princess lines 1, which on
                    // load decides which list the bee goes into.
                    outputFile.WriteLine("am;"+k.transform.position.x+";"+k.transform.position.y+";"+k.transform.position.z+";"+0.ToString());
                    }
                }

                foreach (var k in colony.fouragier_ant)
                {
                    if(k != null)
                    {
                    // Scouts reuse the a code with caste 0, so on load nest bees and scouts differ
                    // only in that field.
                    outputFile.WriteLine("a;"+k.transform.position.x+";"+k.transform.position.y+";"+k.transform.position.z+";"+0.ToString());
                    }
                }
                
                foreach (var k in colony.larva)
                {
                    if(k != null)
                    {
                        // Larvae are written with growth and then food, the order load_saved_game
                        // reads them back.
                        outputFile.WriteLine("l;"+k.transform.position.x+";"+k.transform.position.y+";"+k.transform.position.z+";"+k.GetComponent<Larva_Brain>().growth.ToString()+";"+k.GetComponent<Larva_Brain>().food.ToString());
                    }
                }

                foreach (var k in colony.apple_list)
                {
                    if(k != null)
                    {
                        outputFile.WriteLine("fa;"+k.transform.position.x+";"+k.transform.position.y+";"+k.transform.position.z);
                    }
                }

                foreach (var k in colony.protein_list)
                {
                    if(k != null)
                    {
                        outputFile.WriteLine("fp;"+k.transform.position.x+";"+k.transform.position.y+";"+k.transform.position.z);
                    }
                }

                foreach (var k in colony.berry_list)
                {
                    if(k != null)
                    {
                        outputFile.WriteLine("fb;"+k.transform.position.x+";"+k.transform.position.y+";"+k.transform.position.z);
                    }
                }

                // Eggs are found by the egg tag instead of through a colony list; objects flagged
                // is_prefab are left out, the same objects Egg never hatches.
                foreach (var k in GameObject.FindGameObjectsWithTag("egg"))
                {
                    if(k != null && !k.GetComponent<Egg>().is_prefab)
                    {
                        outputFile.WriteLine("e;"+k.transform.position.x+";"+k.transform.position.y+";"+k.transform.position.z);
                    }
                }
                int chamber_index =0;
                if (nest.chmaber_list != null)
                {
                    foreach (var k in nest.chmaber_list)
                    {
                        // Chambers at index 0 to 3 are not written; from the fifth chamber on,
                        // each one gets an n line.
                        if (chamber_index > 3)
                        {
                            Debug.Log("test");
                            // Drops the last seven characters of the name, the length of the
                            // (Clone) suffix Unity gives instantiated copies, so Chamber(Clone) is
                            // saved as Chamber; a name shorter than seven characters makes
                            // Substring throw.
                            var chamber_name = k.name.Substring(0, k.name.Length-7);
                            var rock_scales= "";
                            // Rock scales are written only for chambers that are not active, three
                            // values per rock in rock-list order, which matches the loop in
                            // load_saved_game.
                            if (!k.GetComponent<Chamber>().is_active)
                            {
                                foreach (var rock in k.GetComponent<Chamber>().rock)
                                {
                                    rock_scales = rock_scales + ";"+ rock.transform.localScale.x + ";" + rock.transform.localScale.y + ";" + rock.transform.localScale.z;
                                }
                            }
                            outputFile.WriteLine("n;" + k.transform.position.x + ";" + k.transform.position.y + ";" + k.transform.position.z + ";" + chamber_name + ";" +k.GetComponent<Chamber>().is_active.ToString() + rock_scales);
                        }
                        chamber_index++;

                    }

                }
                outputFile.Flush();
                outputFile.Close();
            }

            
           
            
    }



    
}
