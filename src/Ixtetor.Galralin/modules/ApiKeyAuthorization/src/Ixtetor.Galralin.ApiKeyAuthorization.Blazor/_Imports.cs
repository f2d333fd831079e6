// This is a cs file for the global C# usings
global using System;
global using System.Threading.Tasks;
global using Ixtetor.Galralin;
global using Ixtetor.Galralin.ObjectMapping;
